/*
 * Claims one day of an ExtraDailyBonus operation. check tests the operation's existence, enabled
 * flag, Working status, type and day table, then loads or creates the player's daily record.
 * execute grants the day's item only when check passes. It then advances the record, so the next
 * call must ask for the following day.
 */
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;

namespace Dorvimex.Game.Entity
{
	public class XOpAquireDailyGOP : GameOPBase
	{
		/// <summary>
		/// XOp的key
		/// </summary>
		public int xOpId;
		/// <summary>
		/// 要領的 日期 (以1為第一天)
		/// </summary>
		public int targetDay;

		//internal Data
		public XOperationBase xOperation;
		public XOperation_Daily dailyData;
		public XOperation_Daily_Record dailyRecord;
		public ItemDBEntity gainItem = new ItemDBEntity();

		public XOpAquireDailyGOP(int xOpId,int targetDay)
		{
			this.xOpId = xOpId;
			this.targetDay = targetDay;
		}

		public override string levelConstriantName {
			get {
				return SubSystemType.NoConstraint.ToString();
			}
		}

		public GameOPResultCode check(PlayerData playerData)
		{
			this.xOperation = XOperationBaseManager.Instance.GetDataByID(this.xOpId);
			if(xOperation == null)
			{
				return GameOPResultCode.XOperationNotFound;
			}
			if(!this.xOperation.isEnable)
			{
				return GameOPResultCode.XOperationIsNotWorking;
			}
			XOperationStatus status = this.xOperation.getOperationStatus(playerData.synchronizedNowTime,playerData);
			if(status != XOperationStatus.Working)
			{
				return GameOPResultCode.XOperationIsNotWorking;
			}
			
			if(this.xOperation.opeationType != XOpeartionType.ExtraDailyBonus)
			{
				return GameOPResultCode.XOperationDaily_NotDound;
			}
			if(this.xOperation.dailyExtendTable.ContainsKey(this.targetDay)){
				this.dailyData = this.xOperation.dailyExtendTable[this.targetDay];
			}
			else{
				return GameOPResultCode.XOperationDaily_NotDound;
			}

			//Check Record
			if(playerData.dailyRecordTable.ContainsKey(this.xOpId)){
				this.dailyRecord = playerData.dailyRecordTable[this.xOpId];
			}
			else{
				this.dailyRecord = DataFactoryBase.Instance.createXOperationDailyRecord(playerData,this.xOpId);
			}

			// execute sets isTodaySignIn, so the same record refuses a second claim while the flag
			// stays set.
			if(this.dailyRecord.isTodaySignIn == true)
			{
				return GameOPResultCode.XOperationDaily_AlreadyGet;
			}

			// Days are claimed in order starting at 1. With currentDays 2, only targetDay 3 is
			// accepted.
			if(this.dailyRecord.currentDays+1 != this.targetDay)
			{
				return GameOPResultCode.XOperationDaily_CannotGetThisDay;
			}

			return GameOPResultCode.Success;
		}

		public override GameOPResultCode execute (PlayerData playerData)
		{

			result = check(playerData);
			if(result.IsGeneralSuccsess())
			{
				//check vip level
				int vipLevel = playerData.playerDBEntity.VIPLevelData.level;
				int rateQuantity = 1;
				// A doubleVIPLevel of 0 turns doubling off. With doubleVIPLevel 3, VIP level 5 and
				// quantity 10, the player receives 20.
				if(dailyData.doubleVIPLevel != 0 && vipLevel >= dailyData.doubleVIPLevel )
				{
					rateQuantity = 2;
				}

				gainItem = new ItemDBEntity(dailyData.normalItem.itemId,dailyData.normalItem.quantity*rateQuantity,0f);

				GainItemGOP gainItemGOp = new GainItemGOP(gainItem);
				gainItemGOp.execute(playerData);


				// Advancing the count and setting the flag together make check reject both a
				// repeat and a skipped day on the next call.
				dailyRecord.currentDays ++;
				dailyRecord.isTodaySignIn = true;
			}

			return result;
		}

		public override GameOPResultCode rollback (PlayerData playerData)
		{
			return result =GameOPResultCode.Success;
		}
	}
}
