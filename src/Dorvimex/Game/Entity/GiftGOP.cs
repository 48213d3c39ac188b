/*
 * Three player operations about purchases and bonuses. The VIP gift purchase and the daily bonus
 * give items through GainItemGOPs kept in a list, so rollback can undo each one, and the VIP gift
 * also pays through a DeleteItemGOP its check prepares. These two run once while the result is
 * NotExcute and undo only after a success. The register purchase check only reads the payment row,
 * the registration time and the payment log, and reruns on every call.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
	/// <summary>
	/// Buys the gift of one VIP level once: the player's VIP level must reach it, the price is
	/// the level's onSalePrice in diamonds and the gift is its itemList.
	/// </summary>
	public class BuyVIPGiftGOP : GameOPBase
	{
		public int vipLevel;
		/// <summary>
		/// Set by check and read by execute for the gift's itemList.
		/// </summary>
		private VIPExcelEntity vipExcel;
		private DeleteItemGOP deleteGOP;
		/// <summary>
		/// One gain per item given by the last execute; cleared at the start of execute so a rerun
		/// after rollback starts empty.
		/// </summary>
		private List<GainItemGOP> gainGOPs = new List<GainItemGOP>();
		/// <summary>
		/// True when execute created the gift record; rollback then removes it instead of lowering
		/// its buyCount.
		/// </summary>
		private bool isNewRecord;

		public BuyVIPGiftGOP(int vipLevel)
		{
			this.vipLevel = vipLevel;
		}

		public override string levelConstriantName
		{
			get { return SubSystemType.NoConstraint.ToString(); }
		}

		public GameOPResultCode check(PlayerData playerData)
		{
			if (!isLevelConstraintMet(playerData))
			{
				return GameOPResultCode.PlayerLevelIsNotEnough;
			}
			vipExcel = VIPExcelManager.Instance.GetDataByID(vipLevel);
			if (vipExcel == null)
			{
				return GameOPResultCode.VIPDataError;
			}
			if (playerData.playerDBEntity.VIPLevelData.level < vipLevel)
			{
				return GameOPResultCode.YouDoNotReachVIPLevel;
			}
			VIPGiftDBEntity record;
			// A record with buyCount above zero blocks the purchase; a record at zero does not.
			if (playerData.vipGiftTable.TryGetValue(vipLevel, out record) && record.buyCount > 0)
			{
				return GameOPResultCode.YouAlreadyBuyThisVIPGift;
			}
			deleteGOP = null;
			// A gift with onSalePrice zero or less is free and leaves deleteGOP null.
			if (vipExcel.onSalePrice > 0)
			{
				deleteGOP = new DeleteItemGOP(GameDefinitions.Instance.ITEM_DIAMOND_ID, vipExcel.onSalePrice, true);
				// The check returns deleteGOP.checkDeletable's answer; the diamonds are only taken
				// in execute.
				return deleteGOP.checkDeletable(playerData);
			}
			return GameOPResultCode.Success;
		}

		public override GameOPResultCode execute(PlayerData playerData)
		{
			if (result == GameOPResultCode.NotExcute)
			{
				GameOPResultCode checkCode = check(playerData);
				if (!checkCode.IsGeneralSuccsess())
				{
					return result = checkCode;
				}
				if (deleteGOP != null)
				{
					deleteGOP.execute(playerData);
				}
				gainGOPs.Clear();
				if (vipExcel.itemList != null)
				{
					foreach (ItemDBEntity item in vipExcel.itemList)
					{
						GainItemGOP gainGOP = new GainItemGOP(item);
						gainGOP.execute(playerData);
						gainGOPs.Add(gainGOP);
					}
				}
				// The record is looked up after the items are given; a missing one is made for
				// this VIP level with the player's key.
				VIPGiftDBEntity record;
				isNewRecord = !playerData.vipGiftTable.TryGetValue(vipLevel, out record);
				if (isNewRecord)
				{
					record = DataFactoryBase.Instance.createVIPGiftEntity(playerData, playerData.playerDBEntity.playerKey);
					record.vipGiftId = vipLevel;
					playerData.vipGiftTable.Add(vipLevel, record);
				}
				record.buyCount += 1;
				return result = GameOPResultCode.Success;
			}
			return result;
		}

		public override GameOPResultCode rollback(PlayerData playerData)
		{
			if (result.IsGeneralSuccsess())
			{
				// Undoes in reverse order of execute: the record, then each gain, then the
				// payment.
				if (isNewRecord)
				{
					playerData.vipGiftTable.Remove(vipLevel);
				}
				else
				{
					playerData.vipGiftTable[vipLevel].buyCount -= 1;
				}
				foreach (GainItemGOP gainGOP in gainGOPs)
				{
					gainGOP.rollback(playerData);
				}
				if (deleteGOP != null)
				{
					deleteGOP.rollback(playerData);
				}
			}
			return result = GameOPResultCode.NotExcute;
		}
	}

	/// <summary>
	/// Tells whether the register purchase (a payment offered for timeAfterRegister after the
	/// player registered, once) can still be bought. Changes nothing.
	/// </summary>
	public class CheckRegisterPurchaseGOP : GameOPBase
	{
		public string paymentId;

		public CheckRegisterPurchaseGOP(string paymentId)
		{
			this.paymentId = paymentId;
		}

		public override string levelConstriantName
		{
			get { return SubSystemType.Payment.ToString(); }
		}

		public override GameOPResultCode execute(PlayerData playerData)
		{
			// Has no NotExcute gate, so every call runs all checks again and overwrites the
			// result.
			if (!isLevelConstraintMet(playerData))
			{
				return result = GameOPResultCode.PlayerLevelIsNotEnough;
			}
			PaymentExcelEntity payment = DataWithIDManager<PaymentExcelEntity, string>.Instance.GetDataByID(paymentId);
			if (payment == null)
			{
				return result = GameOPResultCode.RegisterPurchaseIsNotFound;
			}
			// The offer ends at registerTime + timeAfterRegister: with a 2-hour window after a
			// 10:00 registration, a check at 12:00 passes and one at 12:01 fails.
			if (playerData.playerDBEntity.registerTime.Add(payment.timeAfterRegister) < playerData.synchronizedNowTime)
			{
				return result = GameOPResultCode.RegisterPurchaseTimeIsOver;
			}
			List<LogPaymentDBEntity> payments;
			// Any logged payment under this id, even one, counts as already bought; a missing or
			// empty list does not.
			if (playerData.logPaymentTable.TryGetValue(paymentId, out payments) && payments != null && payments.Count > 0)
			{
				return result = GameOPResultCode.RegisterPurchaseAlreadyGet;
			}
			return result = GameOPResultCode.Success;
		}
	}

	/// <summary>
	/// Takes today's sign-in bonus: the day must be this month's dailyBonusCount and not yet
	/// taken. The normal item is always given, the VIP item when the VIP level reaches the day's
	/// requestVIPLevel.
	/// </summary>
	public class GetDailyBonusGOP : GameOPBase
	{
		public int year;
		public int month;
		public int day;
		private List<GainItemGOP> gainGOPs = new List<GainItemGOP>();

		public GetDailyBonusGOP(int year, int month, int day)
		{
			this.year = year;
			this.month = month;
			this.day = day;
		}

		public override string levelConstriantName
		{
			get { return SubSystemType.DailyBonusPage.ToString(); }
		}

		public override GameOPResultCode execute(PlayerData playerData)
		{
			if (result == GameOPResultCode.NotExcute)
			{
				if (!isLevelConstraintMet(playerData))
				{
					return result = GameOPResultCode.PlayerLevelIsNotEnough;
				}
				DateTime nowTime = playerData.synchronizedNowTime;
				// Only the bonus of the current synchronized month and year can be taken.
				if (nowTime.Year != year || nowTime.Month != month)
				{
					return result = GameOPResultCode.CannotGetDailyBonusOfThisMonth;
				}
				DailyBonusExcelEntity bonus = DailyBonusExcelManager.Instance.getDataByYMD(year, month, day);
				if (bonus == null)
				{
					return result = GameOPResultCode.DailyBonusIsNotFound;
				}
				PlayerDBEntity player = playerData.playerDBEntity;
				// day must equal dailyBonusCount, so one day of the month is takeable at a time;
				// with dailyBonusCount 5, asking for day 4 or 6 is refused.
				if (day != player.dailyBonusCount)
				{
					return result = GameOPResultCode.CannotGetDailyBonusOfThisDayCount;
				}
				// Once isNormalDailyBonusGot is set, a second take is refused, the VIP item
				// included.
				if (player.isNormalDailyBonusGot)
				{
					return result = GameOPResultCode.DailyBonusAlreadTaken;
				}

				gainGOPs.Clear();
				if (bonus.normalItem != null)
				{
					gainGOPs.Add(new GainItemGOP(bonus.normalItem));
				}
				// With requestVIPLevel 3, a VIP level 3 player gets both items and a level 2
				// player only the normal one.
				if (bonus.vipItem != null && player.VIPLevelData.level >= bonus.requestVIPLevel)
				{
					gainGOPs.Add(new GainItemGOP(bonus.vipItem));
				}
				// The gains are all chosen before any runs, so the list holds exactly the gains
				// that were executed and rollback undoes those.
				foreach (GainItemGOP gainGOP in gainGOPs)
				{
					gainGOP.execute(playerData);
				}
				player.isNormalDailyBonusGot = true;
				return result = GameOPResultCode.Success;
			}
			return result;
		}

		public override GameOPResultCode rollback(PlayerData playerData)
		{
			if (result.IsGeneralSuccsess())
			{
				// Clears the taken flag, then rolls back each gain to take the items away again.
				playerData.playerDBEntity.isNormalDailyBonusGot = false;
				foreach (GainItemGOP gainGOP in gainGOPs)
				{
					gainGOP.rollback(playerData);
				}
			}
			return result = GameOPResultCode.NotExcute;
		}
	}
}
