/*
 * Decides whether a merchant can be shown to the player right now and reports the answer as a
 * result code. The merchant's enable status and stored record are left in public fields for the
 * caller to read. After the sub-system and merchant-table checks, the enable status picks one of
 * two paths. Auto-refreshing merchants are checked for a missing or stale item list, while
 * non-auto-refreshing ones are open only for a time window after their last update. Nothing in the
 * player data is changed, so rollback only clears the result.
 */
using System;
using System.Linq;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// CheckMerchantGOP
    /// </summary>
    public class CheckMerchantGOP : GameOPBase
    {
        public string merchantId = string.Empty;
      
        /// <summary>
        /// The moment every staleness and expiry comparison is made against; it is supplied by the
        /// caller rather than read from a clock.
        /// </summary>
        public System.DateTime nowTime = GameDefinitions.DATETIME_MIN_VALUE;
        public CheckMerchantGOP(string merchantId, System.DateTime nowTime)
        {
            this.merchantId = merchantId;
            this.nowTime = nowTime;
        }

        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.MerchantPage.ToString();
            }
        }

        public MerchantDBEntity merchantDB;
        public MerchantEnableStatus enableStatus;

        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (!playerData.isSubSystemAvalible(this.levelConstriantName))
            {
                return this.result = GameOPResultCode.SubSystemIsNotAvaliable;
            }
            var merchantExcelDB = DataWithIDManager<MerchantExcelEntity, string>.Instance.GetDataByID(merchantId);

            if(merchantExcelDB == null)
            {
                return this.result = GameOPResultCode.MerchantIsNotExist;
            }
            // The status comes from the merchant's excel row together with the player's entity,
            // and it alone selects which branch below runs.
            enableStatus = merchantExcelDB.isAutoRefresh(
                playerData.playerDBEntity);

            // merchantDB is filled before the DisableDueToLevel check so callers can still see the stored
            // record of a disabled merchant.
            if (playerData.merchantDictionary.ContainsKey(merchantId))
            {
                merchantDB = playerData.merchantDictionary[merchantId];
            }

            if (enableStatus == MerchantEnableStatus.DisableDueToLevel)
            {
                return this.result = GameOPResultCode.MerchantIsDisabled;
            }

            if (enableStatus == MerchantEnableStatus.EnableAndAutoRefresh)
            {
                DorvimexTuple<DateTime, string> resetPoint = null;
                // A missing stored record means the merchant was never generated for this player,
                // so a refresh is requested instead of opening it.
                if (merchantDB == null)
                {
                    return this.result = GameOPResultCode.MerchantNeedRefresh;
                }
                var itemList = MerchantItemsExcelManager.Instance.getMerchantItemList(merchantId);
                if (itemList != null)
                {
                    // The stored item table must hold one slot per configured item; e.g. 4
                    // configured items against 3 stored slots asks for a refresh. When the item
                    // list is null, these checks are skipped.
                    if (itemList.Count != merchantDB.itemTable.Count)
                    {
                        return this.result = GameOPResultCode.MerchantNeedRefresh;
                    }
                    foreach (var itemExcel in itemList)
                    {
                        var item = merchantDB.getMerchantItemDBEntityByMerchantItemsId(itemExcel.id);
                        // Any configured item with no stored slot makes the whole merchant need a
                        // refresh, as does any slot whose own refresh rule finds its
                        // lastRefreshTime stale at nowTime.
                        if (item == null || itemExcel.needRefresh(item.lastRefreshTime, nowTime))
                        {
                            return this.result = GameOPResultCode.MerchantNeedRefresh;
                        }
                    }
                }

                // The recycle merchant opens only when the player owns at least one hero at or
                // above MAX_STAR_OF_HERO. The loop returns on the first such hero; otherwise the
                // merchant is reported closed.
                if (merchantId == GameDefinitions.Instance.RECYCLE_MERCHANT_ID)
                { 
                    bool hasHighHero = false;
                    foreach (var hero in playerData.heroDictionary.Values)
                    {
                        if (hero.star >= GameDefinitions.Instance.MAX_STAR_OF_HERO)
                        {
                            hasHighHero = true;
                            return this.result = GameOPResultCode.Success;
                        }
                    }

                    return this.result = GameOPResultCode.MerchantIsClosed;
                }
                else
                {
                    return this.result = GameOPResultCode.Success;
                }

            }
            else if (enableStatus == MerchantEnableStatus.EnableAndNotAutoRefresh)
            {
                if (merchantDB == null)
                {
                    return this.result = GameOPResultCode.MerchantIsClosed;
                }
                // The open window starts at the last update and lasts OpenTime. E.g. updated at
                // 10:00 with a two-hour OpenTime, the merchant is open before 12:00 and closed
                // from 12:00 on, since equality counts as expired.
                var expireTime = merchantDB.latestUpdateTime.Add(merchantDB.excelEntity.OpenTime);
                if (expireTime <= nowTime)
                {
                    return this.result = GameOPResultCode.MerchantIsClosed;
                }
                return this.result = GameOPResultCode.Success;

            }
            // Any other enable status falls through to None.
            return this.result = GameOPResultCode.None;
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return this.result = GameOPResultCode.None;
        }
    }
}
