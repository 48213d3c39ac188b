/*
 * Spends the merchant's refresh cost item to use up one paid refresh from the player's VIP quota.
 * The caller passes the refresh number it expects to make, which must be one more than the
 * merchant's stored refreshCount. The count rises only when the item deletion succeeds. The item
 * charged is kept in payItem, and the deletion's result code becomes this op's result.
 */
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Data;
using Dorvimex.Game.Factory;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// PayForRefreshMerchantGOP
    /// </summary>
    public class PayForRefreshMerchantGOP : GameOPBase
    {
        public string merchantId = string.Empty;
        /// <summary>
        /// The number of the refresh being paid for. E.g. with refreshCount 2 the caller must pass
        /// 3; a stale or repeated request gets MerchantRefreshCountIsWrong.
        /// </summary>
        public int nextRefreshCount = 0;
        public PayForRefreshMerchantGOP(string merchantId, int nextRefreshCount)
        {
            this.merchantId = merchantId;            
            this.nextRefreshCount = nextRefreshCount;
        }
        public ItemDBEntity payItem = new ItemDBEntity();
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
            if (!playerData.merchantDictionary.ContainsKey(merchantId))
            {
                return this.result = GameOPResultCode.MerchantAreNotPurchaseYet;
            }
            var merchantDB = playerData.merchantDictionary[merchantId];
            if (merchantDB.refreshCount + 1 != nextRefreshCount)
            {
                return this.result = GameOPResultCode.MerchantRefreshCountIsWrong;
            }
            // The VIP level's table gives the allowed paid refreshes per merchant. A merchant
            // missing from it has a quota of 0, so any attempt reports MerchantRefreshCountIsFull.
            int vipQuota = 0;
            if (playerData.playerDBEntity.VIPLevelData.vipExcelData.merchantRefreshCount.ContainsKey(merchantId))
            {
                vipQuota = playerData.playerDBEntity.VIPLevelData.vipExcelData.merchantRefreshCount[merchantId];
            }

            // E.g. with a quota of 5, paid refreshes 1 through 5 are allowed and a sixth is
            // refused.
            if (merchantDB.refreshCount >= vipQuota)
            {
                return this.result = GameOPResultCode.MerchantRefreshCountIsFull;
            }
            var itemDB = merchantDB.getRefreshCostItem;
            if (itemDB != null)
            {
                this.payItem = itemDB;
                DeleteItemGOP gop = new DeleteItemGOP(itemDB.itemId, itemDB.quantity, true);

                gop.execute(playerData);

                // Positive result codes count as success. Any other code leaves refreshCount as it
                // was and is passed back to the caller.
                if ((int)gop.result > 0)
                {
                    merchantDB.refreshCount += 1;
                }
                return this.result = gop.result;
            }
            else
            {
                // With no cost item, the refresh is refused with the same code as an exhausted
                // quota.
                return this.result = GameOPResultCode.MerchantRefreshCountIsFull;
            }
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return this.result = GameOPResultCode.None;
        }
    }
}
