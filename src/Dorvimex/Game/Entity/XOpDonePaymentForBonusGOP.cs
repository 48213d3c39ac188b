/*
 * Adds a diamond purchase to the spending total of every PurchaseBonus operation currently
 * Working. XOpAquirePaymentBonusGOP later compares that total against each day's requireDiamond.
 */
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;

namespace Dorvimex.Game.Entity
{
	public class XOpDonePaymentForBonusGOP : GameOPBase
	{
		public PaymentType paymentType;
		public int diamondCount;

		public XOpDonePaymentForBonusGOP (PaymentType paymentType,int diamondCount)
		{
			this.paymentType = paymentType;
			this.diamondCount = diamondCount;
		}

		public override string levelConstriantName {
			get {
				return SubSystemType.NoConstraint.ToString();
			}
		}

		public override GameOPResultCode execute (PlayerData playerData)
		{
			// One purchase counts toward all such operations at once. If the player has no record
			// for an operation, one is created through the factory; otherwise it is loaded from
			// paymentRecordTable.
			foreach(XOperationBase xop in XOperationBaseManager.Instance.GetList)
			{
				if(xop.opeationType == XOpeartionType.PurchaseBonus &&
					xop.getOperationStatus(playerData.synchronizedNowTime,playerData) == XOperationStatus.Working)
				{
					//先檢查資料 然後存檔
					XOperation_Payment_Record record = null;
					if(playerData.paymentRecordTable.ContainsKey(xop.key))
					{
						record = playerData.paymentRecordTable[xop.key];
					}
					else
					{
						record = DataFactoryBase.Instance.createXOpPaymentRecord(playerData,xop.key);
					}					
					record.todayPaymentValue += this.diamondCount;
				}
			}
			return result = GameOPResultCode.Success;
		}

		public override GameOPResultCode rollback (PlayerData playerData)
		{
			return result =GameOPResultCode.Success;
		}
	}
}
