/*
 * Validates and records one purchase of a gift sold through a Working operation. check resolves
 * the gift from the operation's gift table and from the gift Excel data. It then applies the Excel
 * constraints, the server-wide and personal purchase limits and, for item-priced gifts, whether
 * the player holds the price. execute repeats check and takes the item price through the
 * DeleteItemGOP that check prepared. It then adds one to both the personal and the server record.
 * The gift's contents are not granted here.
 */
using System.Collections.Generic;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
namespace Dorvimex.Game.Entity
{
	public class XOpBuyGiftGOP : GameOPBase
	{
		/// <summary>
		///  目標XOPKey
		/// 
		/// </summary>
		public int xOpKey;
		public int giftKey;
		/// <summary>
		/// Optional server records keyed by gift Excel id. When this is null or lacks the gift,
		/// check fetches or creates the record through DataFactoryBase instead.
		/// </summary>
		public Dictionary<int,XOperation_Gift_ServerRecord> serverRecords;

		public XOperationBase xOperation;
		public XOperation_Gift giftData;
		public GiftExcelEntity giftExcel;
		public XOperation_Gift_PersonalRecord personRecord;
		public XOperation_Gift_ServerRecord serverRecord;

		//指向未來需要對物品進行的Process
		public DeleteItemGOP deleteGOP;

		/// <summary>
		/// When false, check builds no DeleteItemGOP, so neither the price check nor the deletion
		/// happens.
		/// </summary>
		public bool checkDeleteItem = true;

		public XOpBuyGiftGOP (int xOpKey,int giftKey,Dictionary<int,XOperation_Gift_ServerRecord> serverRecords, bool checkDeleteItem = true)
		{
			this.xOpKey = xOpKey;
			this.giftKey = giftKey;
			this.serverRecords = serverRecords;
			this.checkDeleteItem = checkDeleteItem;
		}

		public override string levelConstriantName {
			get {
				return SubSystemType.NoConstraint.ToString();
			}
		}

		public GameOPResultCode check(PlayerData playerData)
		{
			this.xOperation = XOperationBaseManager.Instance.GetDataByID(this.xOpKey);
			if(xOperation == null)
			{
				return GameOPResultCode.XOperationNotFound;
			}
			if(!this.xOperation.isEnable)
			{
				return GameOPResultCode.XOperationIsNotWorking;
			}
			else
			{
				XOperationStatus status = this.xOperation.getOperationStatus(playerData.synchronizedNowTime,playerData);
				if(status != XOperationStatus.Working)
				{
					return GameOPResultCode.XOperationIsNotWorking;
				}
			}


			if(this.xOperation.giftExtendTable.ContainsKey(this.giftKey)){
				this.giftData = this.xOperation.giftExtendTable[this.giftKey];
			}
			else{
				return GameOPResultCode.XOperationDaily_NotDound;
			}

			//面板無誤了
			//先確認遊戲資料

			//check excel
			this.giftExcel = GiftExcelManager.Instance.GetDataByID(this.giftData.giftId);
			if(this.giftExcel == null ){
				return GameOPResultCode.SystemError;
			}

			//check general count condition
			GameOPResultCode code = ConstraintExcelManager.Instance.isAvalible(this.giftExcel.constaintList,playerData);
			if(!code.IsGeneralSuccsess())
			{
				return code;
			}

			//check server count data

			if(this.serverRecords != null && serverRecords.ContainsKey(giftExcel.id)){
				this.serverRecord = serverRecords[this.giftExcel.id];
			}
			else
			{
				// The returned record is stamped with this server's id and the gift id before its
				// count is read.
				this.serverRecord = DataFactoryBase.Instance.getOrCreateServerGiftRecord(playerData.playerDBEntity.serverId,this.giftExcel.id);
				this.serverRecord.serverId = playerData.playerDBEntity.serverId;
				this.serverRecord.giftId = giftExcel.id;
			}
			if(this.serverRecord != null){
				// A limit of zero or less means unlimited. With serverBuyableTime 100 and count
				// 100 the purchase is refused; at 99 it continues. The personal limit below
				// follows the same rule.
				if(giftExcel.serverBuyableTime>0 && this.serverRecord.count >= giftExcel.serverBuyableTime)
				{
					return GameOPResultCode.GiftReachServerCounter;
				}
			}
			else
			{
				return GameOPResultCode.SystemError;
			}

			//check local data
			if(!playerData.personalGiftRecordTable.ContainsKey(this.giftExcel.id))
			{
				// A new personal record is stored in the table before being read back, so
				// execute's addCount lands on the record kept in personalGiftRecordTable.
				this.personRecord  = DataFactoryBase.Instance.createPersonalGiftRecord(playerData,giftExcel.id);
				playerData.personalGiftRecordTable[giftExcel.id] = personRecord;
			}
			this.personRecord =  playerData.personalGiftRecordTable[this.giftExcel.id];
			if(personRecord !=null){
				if(giftExcel.personalBuyableTime>0 && this.personRecord.count >= giftExcel.personalBuyableTime)
				{
					return GameOPResultCode.GiftReachPersonalCounter;
				}
			}
			else
			{
				return GameOPResultCode.SystemError;
			}

			//check price
			//3.  禮物價格
			if(this.checkDeleteItem && this.giftExcel.priceType == GiftPaymentType.ItemPaid)
			{
				this.deleteGOP = new DeleteItemGOP(this.giftExcel.itemPrice.itemId,this.giftExcel.itemPrice.quantity,true);
				GameOPResultCode deleteCheck = deleteGOP.checkDeletable(playerData);
				if(!deleteCheck.IsGeneralSuccsess())
				{
					return deleteCheck;
				}
			}

			return GameOPResultCode.Success;
		}

		public override GameOPResultCode execute (PlayerData playerData)
		{
			GameOPResultCode code = check(playerData);
			if(code.IsGeneralSuccsess())
			{
				//delete
				if(this.deleteGOP != null)
				{
					// deleteGOP is set only when check saw an item price and checkDeleteItem was
					// true.
					deleteGOP.execute(playerData);
				}
				if(this.personRecord != null)
				{
					personRecord.addCount(1);
				}
				if(this.serverRecord !=  null)
				{
					serverRecord.addCount(1);
				}
			}

			return result = code;
		}

		public override GameOPResultCode rollback (PlayerData playerData)
		{
			return result =GameOPResultCode.Success;
		}
	}
}
