/*
 * Checks whether a merchant's paid-refresh quota has passed a reset point since the merchant was
 * last updated, and if so sets its refreshCount back to zero. The reset moments come from the
 * shared PLAYER_FUNCTION_REFRESH_RULE, which is asked for the last event between the merchant's
 * latestUpdateTime and the caller's curTime. latestUpdateTime is left unchanged here, so repeat
 * calls with the same times report MerchantQuotaRefreshed again.
 */
using System;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// CheckMerchantQuotaRefreshGOP
    /// </summary>
    public class CheckMerchantQuotaRefreshGOP : GameOPBase
    {
        public string merchantId = string.Empty;
        public DateTime curTime = DateTime.MinValue;
        public CheckMerchantQuotaRefreshGOP(string merchantId, DateTime curTime)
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
            var merchantExcelDB = DataWithIDManager<MerchantExcelEntity, string>.Instance.GetDataByID(merchantId);

            if (merchantExcelDB == null)
            {
                return this.result = GameOPResultCode.MerchantIsNotExist;
            }
            if (playerData.merchantDictionary.ContainsKey(merchantId))
            {
                MerchantDBEntity merchantDB = playerData.merchantDictionary[merchantId];
                DorvimexTuple<DateTime, string> resetPoint = null;
                // resetPoint is read only when getLastEvent returns true; a false return means
                // there is no reset to apply, and the quota stays as it is.
                if (GameDefinitions.Instance.PLAYER_FUNCTION_REFRESH_RULE.getLastEvent(merchantDB.latestUpdateTime, curTime, out resetPoint))
                {
                    // A reset applies only when it falls strictly after the last update. E.g. a
                    // merchant updated at 04:59 with a 05:00 reset gives MerchantQuotaRefreshed,
                    // while one updated at 05:01 gives Success.
                    if (resetPoint.item1 > merchantDB.latestUpdateTime)
                    {
                        merchantDB.refreshCount = 0;
                        return this.result = GameOPResultCode.MerchantQuotaRefreshed;
                    }
                    else
                    {
                        return this.result = GameOPResultCode.Success;
                    }
                }
                else
                {
                    return this.result = GameOPResultCode.Success;
                }
            }
            else
            {
                // A merchant never generated for this player has no stored quota to reset.
                return this.result = GameOPResultCode.MerchantAreNotPurchaseYet;
            }
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return this.result = GameOPResultCode.None;
        }
    }
}
