/*
 * Claims a purchase bonus that unlocks by diamonds spent, tracked per operation in the player's
 * payment record. check confirms the operation is Working, loads or creates the record and looks
 * up the configured entry for targetDay. It then decides whether the claim is allowed. execute
 * grants that entry's bonus items and advances the record. XOpDonePaymentForBonusGOP raises the
 * spending total this compares against, and execute resets it to zero after each claim.
 */
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using System.Collections.Generic;
using System.Linq;

namespace Dorvimex.Game.Entity
{
	public class XOpAquirePaymentBonusGOP : GameOPBase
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
		public XOperation_Payment targetPaymentData;
		public XOperation_Payment_Record dailyRecord;
		public List<ItemDBEntity> gainItems = new List<ItemDBEntity>();

		public XOpAquirePaymentBonusGOP(int xOpId,int targetDay)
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
			//check for basic info
			this.xOperation = XOperationBaseManager.Instance.GetDataByID(this.xOpId);
			if(this.xOperation == null)
			{
				return GameOPResultCode.XOperationNotFound;
			}
			XOperationStatus status = this.xOperation.getOperationStatus(playerData.synchronizedNowTime,playerData);
			if(status != XOperationStatus.Working)
			{
				return GameOPResultCode.XOperationIsNotWorking;
			}

			//get local data
			if(playerData.paymentRecordTable.ContainsKey(xOpId))
			{
				this.dailyRecord = playerData.paymentRecordTable[xOpId];
			}
			else
			{
				this.dailyRecord = DataFactoryBase.Instance.createXOpPaymentRecord(playerData,xOpId);
			}

			//查看該日期是否存在
			int maxDay = 0;
			this.targetPaymentData = null;
			if(XOperation_PaymentManager.Instance.byOperationTable.ContainsKey(xOpId))
			{
				if(XOperation_PaymentManager.Instance.byOperationTable[xOpId].ContainsKey(targetDay))
				{
					this.targetPaymentData = XOperation_PaymentManager.Instance.byOperationTable[xOpId][targetDay];
				}
				// maxDay is the key of the last entry the dictionary enumerates for this
				// operation. It is compared with currentDays when claiming with targetDay 0.
				maxDay = XOperation_PaymentManager.Instance.byOperationTable[xOpId].Last().Key;
			}

			if(this.targetPaymentData == null)
			{
				return GameOPResultCode.XOperationPayment_NotFound;
			}

			//check for the day mactch
			if(targetDay == 0) //領取全部
			{
				if(this.dailyRecord.currentDays == maxDay )
				{
					return GameOPResultCode.Success;
				}
				else if(this.dailyRecord.currentDays > maxDay)
				{
					return GameOPResultCode.XOperationPayment_AlreadyGet;
				}
				else
				{
					return GameOPResultCode.XOperationPayment_RequireAllUnlock;
				}
			}
			else
			{
				if(this.dailyRecord.currentDays+1 == targetDay)
				{
					//領取該天數
					if(this.dailyRecord.isBonusGet == true)
					{
						//已經領取過今日禮物
						return GameOPResultCode.XOperationPayment_CannotGetToday;
					}
					// Only the day after currentDays can be claimed, once per bonus, and only when
					// today's spending reaches requireDiamond. With requireDiamond 100, a value of
					// 99 is refused and 100 passes.
					if(this.dailyRecord.todayPaymentValue >= this.targetPaymentData.requireDiamond )
					{
						return GameOPResultCode.Success;
					}
					else{
						return GameOPResultCode.XOperationPayment_DiamondPurchaseNotEnough;
					}

				}
				else if(this.dailyRecord.currentDays+1 > targetDay)
				{
					return GameOPResultCode.XOperationPayment_AlreadyGet;
				}
				else if(this.dailyRecord.currentDays+1 <targetDay)
				{
					return GameOPResultCode.XOperationPayment_CannotGetToday;
				}

			}

			return GameOPResultCode.Success;
		}

		public override GameOPResultCode execute (PlayerData playerData)
		{
			result = check (playerData);
			if (result == GameOPResultCode.Success) {
				//給道具
				gainItems = this.targetPaymentData.bonusItems;

				foreach (ItemDBEntity item in gainItems) {
					GainItemGOP gainItem = new GainItemGOP (item);
					gainItem.execute (playerData);
				}

				// Marking the bonus taken, advancing the day and clearing the spending total mean
				// the next day needs fresh purchases.
				this.dailyRecord.isBonusGet = true;
				this.dailyRecord.currentDays ++;
				this.dailyRecord.todayPaymentValue = 0;
			}
			return result;
		}

		public override GameOPResultCode rollback (PlayerData playerData)
		{
			return result =GameOPResultCode.Success;
		}
	}
}
