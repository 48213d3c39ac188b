/*
 * Buys one merchant slot for a player. It first checks that the merchant page is unlocked, that
 * the merchant exists both in the configuration table and in the player's own merchant records,
 * that the slot at pos holds an item that is not sold out, and that the player's level reaches the
 * item's limit. It then charges the price through a DeleteItemGOP, grants each sold item through a
 * GainItemGOP, raises the slot's buy count and reports a mission count. The charge and the
 * successful grants are kept in fields so that rollback can reverse them.
 */
namespace Dorvimex.Game.Entity
{
    using Dorvimex.Core.Data;
    using Dorvimex.Game.Utilities;
    using System.Collections.Generic;

    public class BuyMerchantItemGOP : GameOPBase
    {
        /// <summary>
        /// Price deduction from the last execute. It stays null until every check passes, and
        /// rollback reads it.
        /// </summary>
        private DeleteItemGOP deleteGOP;
        /// <summary>
        /// Grants that succeeded during the last execute. A failing grant stops the loop and is not
        /// added, so rollback reverses only these.
        /// </summary>
        private List<GainItemGOP> gainItemGOPList;

        public BuyMerchantItemGOP(string merchantId, int pos)
        {
            this.merchantId = merchantId;
            this.pos = pos;
        }


        public int pos;
        public string merchantId = string.Empty;

      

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
                return result = GameOPResultCode.NotMetLevelConstraint;
            }

            MerchantExcelEntity merchantExcel = MerchantExcelManager.Instance.GetDataByID(merchantId);

            if (merchantExcel == null)
            {
                return result = GameOPResultCode.NoMerchachantExcelData;
            }

            if (!playerData.merchantDictionary.ContainsKey(merchantId))
            {
                return result = GameOPResultCode.NoMerchantData;
            }

            MerchantDBEntity merchant = playerData.merchantDictionary[merchantId];

            if (!merchant.itemTable.ContainsKey(pos))
            {
                return result = GameOPResultCode.NoItemAtPosData;
            }

               MerchantItemDBEntity merchantItem = merchant.itemTable[pos];

            if (merchantItem.isSoldOut)
            {
                return result = GameOPResultCode.AlreadySoldOut;
            }

            if (playerData.playerDBEntity.levelData.level < merchantItem.merchantItemsExcel.playerLevelLimit)
            {
                return result = GameOPResultCode.NotMetLevelConstraint;
            }

            // Both fields are reset before charging, so a reused instance never rolls back
            // operations from an earlier call.
            this.deleteGOP = null;
            this.gainItemGOPList = new List<GainItemGOP>();

            this.deleteGOP = new DeleteItemGOP(merchantItem.priceItemId, merchantItem.priceItemQuantity, true);

            deleteGOP.execute(playerData);

            // Here a result code at or below zero counts as failure. No item has been granted yet,
            // and the deletion's own code is returned.
            if (deleteGOP.result <= 0)
            {
                return result = deleteGOP.result;
            }


            foreach (var item in merchantItem.soldItemList)
            {
                GainItemGOP gainGOP = new GainItemGOP(item.itemId, item.quantity);
                gainGOP.execute(playerData);
                if (gainGOP.result > 0)
                {
                    this.gainItemGOPList.Add(gainGOP);
                }
                else
                {
                    // An early return leaves the price deducted and the earlier grants applied.
                    // Reversing them goes through rollback, which uses deleteGOP and
                    // gainItemGOPList.
                    return result = gainGOP.result;
                }
            }

            // buyCount is raised only after the price and every grant have succeeded.
            merchantItem.buyCount += 1;

            // The mission key is the id taken from the merchant's configuration entity.
            playerData.missionController.addMissionCount(MissionRequireType.BuyMerchantItemCount, 1, merchant.excelEntity.id);

            return result = GameOPResultCode.Success;
        }

        /// <summary>
        /// Calls rollback on the stored price deletion first and then on each recorded grant, and
        /// finally marks this operation as not executed.
        /// </summary>
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            if (deleteGOP != null)
            {
                deleteGOP.rollback(playerData);
            }

            if (gainItemGOPList != null)
            foreach (var gainItem in gainItemGOPList)
            {
                gainItem.rollback(playerData);
            }

            return result = GameOPResultCode.NotExcute;
        }
    }
}
