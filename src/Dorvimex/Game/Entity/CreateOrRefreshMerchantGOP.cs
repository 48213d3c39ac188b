/*
 * Creates a merchant record for the player if none exists, or refreshes an existing one, stamping
 * it with curTime and rebuilding its item slots from the merchant's configured item data. A
 * configured item keeps its stored slot if that slot is still fresh; otherwise it is rerolled from
 * its item group. New slots are staged in a position-keyed dictionary and merged into itemTable.
 * Any stored slots beyond the configured count are removed and deleted through the data factory.
 * The result field guards against running twice: a finished instance returns its stored result
 * until rollback resets it to None.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Data;
using Dorvimex.Game.Factory;
using Dorvimex.Core.Libraries;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// CreateOrRefreshMerchantGOP
    /// </summary>
    public class CreateOrRefreshMerchantGOP : GameOPBase
    {
        public string merchantId = string.Empty;
        /// <summary>
        /// The merchant record held in the player's merchantDictionary, exposed so callers such as
        /// CheckRandomAppearMerchantGOP can report it.
        /// </summary>
        public MerchantDBEntity resultMerchant;
        public DateTime curTime = DateTime.MinValue;
        public CreateOrRefreshMerchantGOP(string merchantId, DateTime curTime)
        {
            this.merchantId = merchantId;
            this.curTime = curTime;
        }

        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.MerchantPage.ToString();
            }
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (!playerData.isSubSystemAvalible(this.levelConstriantName))
            {
                return this.result = GameOPResultCode.SubSystemIsNotAvaliable;
            }
            // Only a fresh or rolled-back instance does the work; otherwise the earlier result is
            // returned with nothing changed.
            if (result == GameOPResultCode.None)
            {
                if (!playerData.merchantDictionary.ContainsKey(merchantId))
                {
                    playerData.merchantDictionary.Add(
                        merchantId, DataFactoryBase.Instance.createMerchant(playerData, playerData.playerDBEntity));
                }
                resultMerchant = playerData.merchantDictionary[merchantId];

                resultMerchant.merchantId = merchantId;
                // Set on every run. This restarts the open window that CheckMerchantGOP checks for
                // non-auto-refreshing merchants. It also moves the point from which
                // CheckMerchantQuotaRefreshGOP measures resets.
                resultMerchant.latestUpdateTime = curTime;
                if (resultMerchant.excelEntity.merchantItemData != null)
                {
                    // curPos numbers slots 0, 1, 2 and so on in configured item order, so
                    // positions are rebuilt on every run rather than kept from the stored slots.
                    int curPos = 0;
                    Dictionary<int, MerchantItemDBEntity> tempDict = new Dictionary<int, MerchantItemDBEntity>();

                    foreach (var itemDataExcel in resultMerchant.excelEntity.merchantItemData)
                    {
                        var item = resultMerchant.getMerchantItemDBEntityByMerchantItemsId(
                                         itemDataExcel.id);
                        if (item != null)
                        {
                            // A stored slot that is not yet due keeps its contents, buy count and
                            // lastRefreshTime; only its position is renumbered.
                            if (!itemDataExcel.needRefresh(item.lastRefreshTime, curTime))
                            {
                                tempDict.Add(curPos, item.clone());
                                curPos += 1;
                                continue;
                            }
                        }
                        else
                        {
                            // A configured item with no stored slot gets a new entity and then
                            // takes the same reroll path as a stale slot.
                            item = DataFactoryBase.Instance.createMerchantItem(playerData, resultMerchant);
                        }
                        item.merchantItemsId = itemDataExcel.id;
                        item.selectItemGroup = itemDataExcel.selectItemGroup;
                        // A random item type from the slot's group decides what is sold and its
                        // price. buyCount returns to zero and lastRefreshTime is set to curTime,
                        // so the slot counts as fresh until its refresh rule next fires.
                        var itemTypeDataExcel = MerchantItemTypeExcelManager.Instance.getRandomItem(itemDataExcel.selectItemGroup, playerData);
                        item.merchantItemTypeId = itemTypeDataExcel.id;
                        item.pos = curPos;
                        item.soldItems = itemTypeDataExcel.getSoldItemsString();
                        item.priceItemId = itemTypeDataExcel.priceItem.itemId;
                        item.priceItemQuantity = itemTypeDataExcel.priceItem.quantity;
                        item.buyCount = 0;
                        item.lastRefreshTime = curTime;
                        tempDict.Add(curPos, item.clone());
                        curPos += 1;
                    }
                    // Existing positions are updated in place rather than replaced, so itemTable
                    // keeps its stored entities; new positions are added.
                    foreach (var item in tempDict)
                    {
                        if (!resultMerchant.itemTable.ContainsKey(item.Key))
                        {
                            resultMerchant.itemTable.Add(item.Key, item.Value);
                        }
                        else
                        {
                            resultMerchant.itemTable[item.Key].update(item.Value);
                        }
                    }
                    // Slots at or beyond the configured count are left over from a longer item
                    // list; e.g. 3 configured items against 5 stored slots removes positions 3 and
                    // 4. The list is built first, so itemTable is not changed while it is being
                    // enumerated.
                    var deleteList = resultMerchant.itemTable.Where(i => i.Key >= curPos).Select(i => i.Value).ToList();
                    if (deleteList != null && deleteList.Count > 0)
                    {
                        foreach (var deleteItem in deleteList)
                        {
                            resultMerchant.itemTable.Remove(deleteItem.pos);
                            DataFactoryBase.Instance.DeleteMerchantItem(playerData, deleteItem);
                        }
                    }
                }
                return this.result = GameOPResultCode.Success;
            }
            return this.result;
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return this.result = GameOPResultCode.None;
        }
    }
}
