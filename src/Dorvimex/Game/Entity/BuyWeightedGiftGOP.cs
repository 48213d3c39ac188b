/*
 * Handles buying a weighted gift pack with diamonds. execute looks up the gift's table row and the
 * player's own record for the same id, then checks the purchase limit and the time window. It
 * prices the purchase as a diamond deletion, checks that the player can pay, and only then takes
 * the diamonds and raises the bought count. The excel row, the player's record and the deleted
 * item stay in public fields after the call, so callers can read them.
 */
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
	/// <summary>
	/// 購買權重禮包
	/// </summary>
	public class BuyWeightedGiftGOP : GameOPBase
	{
		public int giftId;
		
		/// <summary>
		/// 拿來驗證是否運算正確。
		/// </summary>
		public WeightedGiftExcelEntity excelData;
		/// <summary>
		/// The player's own entry for this gift, found in playerData.weightedGiftList by
		/// weightedGiftId; execute raises its alreadyBuyAmount.
		/// </summary>
		public WeightedGiftDBEntity dbData;

		/// <summary>
		/// The diamond cost charged by the last successful pricing step: the diamond item id with
		/// excelData.price as the quantity.
		/// </summary>
		public ItemDBEntity deleteItemObject;
		
		
		public BuyWeightedGiftGOP(int giftId)
		{
			this.giftId = giftId;
		}

		#region implemented abstract members of GameOPBase
		/// <summary>
		/// The name of the level constriant.
		/// </summary>
		/// <value>The name of the level constriant.</value>
		public override string levelConstriantName {
			get {
				return Utilities.SubSystemType.NoConstraint.ToString();
			}
		}

		/// <summary>
		/// <para>status:</para>
		/// <para>1: success</para>
		/// <para>-441: 找不到 weighted gift 相關資料</para>
		/// <para>-442: 已經沒有可購買的數量</para>
		/// <para>-443: 沒有在購買時間內</para>
		/// <para>-109: DATABASE_CONFIG_ERROR</para>
		/// <para>-129: ITEM_QUANTITY_NOT_ENOUGH</para>
		/// </summary>
		/// <param name="playerData">Player data.</param>
		public override GameOPResultCode execute(PlayerData playerData)
		{
			excelData = WeightedGiftExcelManager.Instance.GetDataByID(giftId);
			dbData = playerData.weightedGiftList.Find(w => w.weightedGiftId == giftId);

			// Both records are needed: the table row gives the limit and price, and the player
			// record holds the count and the time window.
			if(excelData == null || dbData == null)
			{
				return result=GameOPResultCode.WeightedGiftGOP_WeightedGiftIdNotFound;
			}

			var buyLimit = excelData.buyLimit;
			var alreadyBuyAmount = dbData.alreadyBuyAmount;

			// Uses >= so the limit is inclusive. For example, with buyLimit 3 and alreadyBuyAmount
			// 3, the buy is refused; at 2 it may go ahead.
			if(alreadyBuyAmount >= buyLimit)
			{
				return result=GameOPResultCode.WeightedGiftGOP_OutOfBuyAmount;
			}

			if(!dbData.IsAvailableToBuyAtTime(playerData.synchronizedNowTime))
			{
				return result=GameOPResultCode.WeightedGiftGOP_NotAvailableToBuyAtTheMoment;
			}

			//減除花費
			deleteItemObject = new ItemDBEntity(GameDefinitions.Instance.ITEM_DIAMOND_ID, excelData.price);

			var deleteItemOP = new DeleteItemGOP
				(deleteItemObject.itemId, deleteItemObject.quantity);

			// checkDeletable runs first, so nothing is taken if the player is short of diamonds.
			// Its failure code is returned as it is.
			var deleteItemResult = deleteItemOP.checkDeletable(playerData);

			if(deleteItemResult.IsGeneralSuccsess())
			{
				// The count is raised only after the diamonds are taken, so a failed payment
				// leaves the purchase record unchanged.
				deleteItemOP.execute(playerData);

				//累計的物品加上去。
				dbData.alreadyBuyAmount += 1;
				
				return result = GameOPResultCode.Success;
			}
			else
			{
				return result=deleteItemResult;
			}
		}

		public override GameOPResultCode rollback (PlayerData playerData)
		{
			return result = GameOPResultCode.NotDefinedGOPResult;
		}
		#endregion		
	}
}
