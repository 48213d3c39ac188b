/*
 * Exchanges pay items for gain items a chosen number of times within an exchange operation. check
 * verifies the subsystem level, the operation's enabled and Working state, the exchange entry and
 * the player's remaining allowance. It also checks that every pay item can be deleted in full.
 * execute then deletes the total price, grants the rewards and raises the used count.
 */
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;

namespace Dorvimex.Game.Entity
{
	public class XOpExchangeGOP : GameOPBase
	{

		public int xOpId;
		public int exchangeKey;
		public int exchangeCount;

		//內部暫存變數
		public XOperationBase xop;
		public XOperation_Exchange exchange;
		public XOperation_Exchange_Record record;


		public XOpExchangeGOP (int xOpId,int exchangeKey,int exchangeCount)
		{
			this.xOpId = xOpId;
			this.exchangeKey = exchangeKey;
			this.exchangeCount = exchangeCount;
		}

		public override string levelConstriantName {
			get {
				return SubSystemType.NoConstraint.ToString();
			}
		}

		public GameOPResultCode check(PlayerData playerData)
		{
			if(!playerData.isSubSystemAvalible(this.levelConstriantName))
			{
				return GameOPResultCode.PlayerLevelIsNotEnough;
			}

			this.xop = XOperationBaseManager.Instance.GetDataByID(xOpId);

			if(xop == null)
			{
				return GameOPResultCode.XOperationNotFound;
			}
			if(!xop.isEnable)
			{
				return GameOPResultCode.XOperationIsNotWorking;
			}
			if(xop.getOperationStatus(playerData.synchronizedNowTime,playerData)!= XOperationStatus.Working)
			{
				return GameOPResultCode.XOperationIsNotWorking;
			}

			//Check for exchange data
			exchange = xop.exchangeExtendList.Find(e=>e.key == exchangeKey);
			if(exchange == null){
				return GameOPResultCode.XOperationExchange_NotFound;
			}

			//check for player's record in server

			record = null;
			if(playerData.exchangeRecordTable.ContainsKey(xOpId) && playerData.exchangeRecordTable[xOpId].ContainsKey(exchangeKey))
			{
				record = playerData.exchangeRecordTable[xOpId][exchangeKey];
			}
			else
			{
				record = DataFactoryBase.Instance.createXOperationExchangeRecord(playerData,exchangeKey,xOpId);
			}


			//check exchange count
			//5. 兌換總數
			//allowTimes
			if(exchangeCount < 0)
			{
				return GameOPResultCode.SystemError;
			}
			// The remaining allowance is allowTimes minus currentCount. With allowTimes 5 and
			// currentCount 3, a count of 2 passes and 3 is refused. A count of 0 passes.
			if(exchangeCount > this.exchange.allowTimes - record.currentCount)
			{
				return GameOPResultCode.XOperationExchange_ExceedBuyableTimes;
			}

			//6. 使用道具
			foreach(ItemDBEntity item in this.exchange.payItems)
			{
				// Each pay item is checked for its full cost, quantity times exchangeCount. With
				// quantity 4 and count 3, the player must hold 12.
				DeleteItemGOP gop_item = new DeleteItemGOP(item.itemId,item.quantity*exchangeCount,true);
				GameOPResultCode code = gop_item.checkDeletable(playerData);
				if(!code.IsGeneralSuccsess())
				{
					return code;
				}
			}

			return GameOPResultCode.Success;
		}

		public override GameOPResultCode execute (PlayerData playerData)
		{
			//check first
			GameOPResultCode code = check(playerData);
			if(!code.IsGeneralSuccsess())
			{
				return result = code;
			}

			//delete
			foreach(ItemDBEntity item in this.exchange.payItems)
			{
				DeleteItemGOP deleteItemGOP = new DeleteItemGOP(item.itemId,item.quantity*exchangeCount,true);
				deleteItemGOP.execute(playerData);
			}

			//gain
			for(int i=0;i<exchangeCount;i++)
			{
				foreach(ItemDBEntity item in this.exchange.gainItems)
				{
					GainItemGOP gainItemGOP= new GainItemGOP(item);
					gainItemGOP.execute(playerData);
				}
			}

			// Raising currentCount keeps the allowance check correct for later exchanges.
			record.currentCount += exchangeCount;

			return result = GameOPResultCode.Success;
		}

		public override GameOPResultCode rollback (PlayerData playerData)
		{
			return result =GameOPResultCode.Success;
		}
	}
}
