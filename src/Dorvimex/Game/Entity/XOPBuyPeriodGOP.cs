using System;
using Dorvimex.Core.Data;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;

namespace Dorvimex.Game.Entity
{
	/// <summary>
	/// Starts or extends the period bonus attached to a purchased gift. Cash-count gifts start it
	/// only after enough cash has been paid.
	/// </summary>
	public class XOPBuyPeriodGOP :GameOPBase
	{

		/// <summary>
		/// 購買的Gift ExcelID
		/// </summary>
		public int giftExcelId;
		public int cashPaid;
		/// <summary>
		/// 觸發的Period的名稱
		/// </summary>
		public string periodName = string.Empty;
		/// <summary>
		/// 內部資料
		/// </summary>
		public GiftExcelEntity giftExcel;
		/// <summary>
		/// 因為進行操作的Excel
		/// </summary>
		public PeriodBonusExcelEntity periodExcel;
		/// <summary>
		/// 存檔資料
		/// </summary>
		public PeriodBonusDBEntity dbEntiy;
		/// <summary>
		/// 購買時 預計設定給Period的次數
		/// </summary>
		public int counts;
		/// <summary>
		/// 購買時 預計設定給Period的天數
		/// </summary>
		public int days;

		/// <summary>
		/// 是否有觸發Start up Period
		/// </summary>
		public bool isStartUp;

		public XOPBuyPeriodGOP (int giftExcelId,int cashPaid = 0)
		{
			this.giftExcelId = giftExcelId;
			this.cashPaid = cashPaid;
		}

		public override string levelConstriantName {
			get {
				return SubSystemType.NoConstraint.ToString();
			}
		}

		public GameOPResultCode check(PlayerData playerData)
		{
			this.giftExcel = GiftExcelManager.Instance.GetDataByID(this.giftExcelId);
			if(this.giftExcel == null){
				return GameOPResultCode.SystemError;
			}

			//判斷有沒有Period需要啟動
			if(this.giftExcel.additionalPeriodBonus.Count == 3)
			{
				// A count or days value that isn't numeric makes int.Parse throw, and that is
				// reported as SystemError.
				try{
					this.periodName = this.giftExcel.additionalPeriodBonus[0];
					this.counts = int.Parse(this.giftExcel.additionalPeriodBonus[1]);
					this.days = int.Parse(this.giftExcel.additionalPeriodBonus[2]);

					//check period
					this.periodExcel = DataWithIDManager<PeriodBonusExcelEntity,string>.Instance.GetDataByID(this.periodName);
					if(this.periodExcel == null)
					{
						return GameOPResultCode.SystemError;
					}

					//check period was purchased
					if(playerData.periodBonusTable.ContainsKey(this.periodName)){
						this.dbEntiy = playerData.periodBonusTable[this.periodName];
					}

					// Under CannotRebuy, a rebuy is refused if the held period is permanent (-1 days).
					// It is also refused if the held period is still running and the new one isn't
					// permanent.
					if(this.periodExcel.rebuyRuleType == PeriodRebuyRuleType.CannotRebuy)
					{
						if(dbEntiy != null)
						{
							//不能買
							if(this.dbEntiy.avalibleDays == -1)
							{
								return GameOPResultCode.CannotBuyPeriod;
							}
							//現有的Period時間還沒結束
							else if(this.dbEntiy.currentDays < this.dbEntiy.avalibleDays && this.days != -1)
							{
								return GameOPResultCode.CannotBuyPeriod;
							}
						}
						return GameOPResultCode.Success;
					}
					else
					{
						return GameOPResultCode.Success;
					}
				}catch(Exception){
					return GameOPResultCode.SystemError;
				}
			}
			else{
				return GameOPResultCode.SuccessButNoPeriod;
			}
		}

		public override GameOPResultCode execute (PlayerData playerData)
		{
			result = check(playerData);
			if(result == GameOPResultCode.Success)
			{
				if(dbEntiy == null)
				{
					this.dbEntiy = DataFactoryBase.Instance.createPeriodBonusDBEntity(playerData,this.periodExcel.id);
				}

				bool shouldStartPeriod = false;
				// Cash is summed across purchases, and the sum resets to 0 once the period starts.
				// For example, with a condition of 100, payments of 60 and then 50 reach 110 and
				// start the period; the extra 10 is not carried over.
				if(this.giftExcel.priceType == GiftPaymentType.CashPaidCount)
				{
					this.dbEntiy.cashPayCount += this.cashPaid;

					if(this.dbEntiy.cashPayCount >= this.giftExcel.CashPaidCountCondition)
					{
						dbEntiy.cashPayCount = 0;
						shouldStartPeriod = true;
						this.isStartUp = true;
					}
				}
				else{
					shouldStartPeriod = true;
					this.isStartUp = true;
				}


				if(shouldStartPeriod)
				{
					dbEntiy.count = this.counts;
					// A value of -1 days makes the period permanent. Otherwise the days are added
					// to those already available, unless the held period is already permanent.
					if(this.days == -1)
					{
						this.dbEntiy.avalibleDays = -1;
					}
					else if(this.dbEntiy.avalibleDays != -1)
						this.dbEntiy.avalibleDays += this.days;
				}

				// The record is stored even when no period starts, so the running cash total is
				// kept.
				playerData.periodBonusTable[periodName] = dbEntiy;
			}
			return result;
		}

		public override GameOPResultCode rollback (PlayerData playerData)
		{
			return GameOPResultCode.Success;
		}
	}
}
