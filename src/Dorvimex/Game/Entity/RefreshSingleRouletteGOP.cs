/*
 * Records are kept per rouletteId and then per xopId. execute snapshots the counters, items and
 * time before changing them, and every failure after that restores the snapshot through restore. A
 * new record is added to the dictionary only once everything succeeds, so on a failed run the
 * nested dictionary has no entry for this xopId. rollback restores the snapshot, removes a record
 * that this run added, and returns any items paid for a manual refresh.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
	/// <summary>
	/// Finds (or starts) the player's record of one roulette and brings it up to now: a
	/// functionUpdateTime event since the last update zeroes the spin and reset counters, an
	/// autoResetTime event clears the drawn items. A manual refresh also clears the drawn items,
	/// for getResetItem(resetCounter), up to the VIP level's routelleResetMaxCount.
	/// </summary>
	public class RefreshSingleRouletteGOP : GameOPBase
	{
		public string rouletteId;
		public int xopId;
		public bool isManualRefresh;
		public RouletteExcelEntity excel;
		public RouletteDBEntity dbData;
		/// <summary>
		/// Decides whether rollback must remove the record and whether execute adds it at the end.
		/// </summary>
		private bool isNewRecord;
		private RouletteDBEntity before;
		private DeleteItemGOP deleteGOP;

		public RefreshSingleRouletteGOP(string rouletteId, int xopId, bool isManualRefresh)
		{
			this.rouletteId = rouletteId;
			this.xopId = xopId;
			this.isManualRefresh = isManualRefresh;
		}

		public override string levelConstriantName
		{
			get { return SubSystemType.Roulette.ToString(); }
		}

		public override GameOPResultCode execute(PlayerData playerData)
		{
			if (result == GameOPResultCode.NotExcute)
			{
				if (!isLevelConstraintMet(playerData))
				{
					return result = GameOPResultCode.PlayerLevelIsNotEnough;
				}
				excel = RouletteExcelManager.Instance.GetDataByID(rouletteId);
				if (excel == null)
				{
					return result = GameOPResultCode.RouletteNotFound;
				}

				Dictionary<int, RouletteDBEntity> records;
				if (!playerData.rouletteDictionary.TryGetValue(rouletteId, out records))
				{
					records = new Dictionary<int, RouletteDBEntity>();
					playerData.rouletteDictionary.Add(rouletteId, records);
				}
				isNewRecord = !records.TryGetValue(xopId, out dbData);
				if (isNewRecord)
				{
					dbData = DataFactoryBase.Instance.createRouletteData(playerData);
					dbData.rouletteId = rouletteId;
					dbData.xopId = xopId;
				}
				// Drawn items are saved and restored through strItemEntry, not through the
				// itemEntry list.
				before = new RouletteDBEntity()
				{
					drawCounter = dbData.drawCounter,
					ticketDrawCounter = dbData.ticketDrawCounter,
					resetCounter = dbData.resetCounter,
					bonusCounter = dbData.bonusCounter,
					strItemEntry = dbData.strItemEntry,
					lastUpdateTime = dbData.lastUpdateTime
				};

				DateTime nowTime = playerData.synchronizedNowTime;
				DorvimexTuple<DateTime, string> refreshEvent;
				// Each rule looks for an event since the record's lastUpdateTime. A null rule
				// never fires.
				if (excel.functionUpdateTime != null && excel.functionUpdateTime.getFirstEvent(dbData.lastUpdateTime, nowTime, out refreshEvent))
				{
					dbData.drawCounter = 0;
					dbData.ticketDrawCounter = 0;
					dbData.resetCounter = 0;
				}
				if (excel.autoResetTime != null && excel.autoResetTime.getFirstEvent(dbData.lastUpdateTime, nowTime, out refreshEvent))
				{
					dbData.itemEntry = new List<RouletteDBEntity.RouletteDBEntityEntry>();
					dbData.bonusCounter = 0;
				}

				if (isManualRefresh)
				{
					// Checked after the period reset above, so a new period's quota already
					// applies.
					if (dbData.resetCounter >= playerData.playerDBEntity.VIPLevelData.vipExcelData.routelleResetMaxCount)
					{
						restore();
						return result = GameOPResultCode.RouletteRefreshReachMaximumQuota;
					}
					// The price depends on resetCounter: the first manual refresh of a period uses
					// index 0, the second uses index 1.
					ItemDBEntity price = excel.getResetItem(dbData.resetCounter);
					deleteGOP = new DeleteItemGOP(price.itemId, price.quantity, true);
					// The payment is taken here. If it fails, the snapshot is restored and the
					// delete's own code is returned.
					GameOPResultCode deleteCode = deleteGOP.execute(playerData);
					if (!deleteCode.IsGeneralSuccsess())
					{
						restore();
						return result = deleteCode;
					}
					dbData.resetCounter += 1;
					dbData.itemEntry = new List<RouletteDBEntity.RouletteDBEntityEntry>();
					dbData.bonusCounter = 0;
				}

				// Set on every success, so the next call only looks for later events.
				dbData.lastUpdateTime = nowTime;
				if (isNewRecord)
				{
					records.Add(xopId, dbData);
				}
				return result = GameOPResultCode.Success;
			}
			return result;
		}

		private void restore()
		{
			dbData.drawCounter = before.drawCounter;
			dbData.ticketDrawCounter = before.ticketDrawCounter;
			dbData.resetCounter = before.resetCounter;
			dbData.bonusCounter = before.bonusCounter;
			dbData.strItemEntry = before.strItemEntry;
			dbData.lastUpdateTime = before.lastUpdateTime;
		}

		public override GameOPResultCode rollback(PlayerData playerData)
		{
			if (result.IsGeneralSuccsess())
			{
				restore();
				if (isNewRecord)
				{
					// Removes a record that this run created.
					playerData.rouletteDictionary[rouletteId].Remove(xopId);
				}
				// deleteGOP is null unless a manual refresh paid its price.
				if (deleteGOP != null)
				{
					deleteGOP.rollback(playerData);
				}
			}
			return result = GameOPResultCode.NotExcute;
		}
	}
}
