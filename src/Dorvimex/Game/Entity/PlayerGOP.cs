/*
 * Game operations on the player record: exp and levels, energy, picture and frame, and the daily
 * reset. Each keeps its outcome in result. Every execute here except CheckEnergyGOP acts only
 * while result is NotExcute, and every rollback reverses the change using values saved during
 * execute and then sets result back to NotExcute. The energy ops first run a RefreshEnergyGOP, so
 * currentEnergy includes recovery up to now before they read or change it. A level gained from exp
 * also grants energy and calls the playerData level-up hooks.
 */
using System;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
	/// <summary>
	/// Adds player exp, capped at the last level of the player level table. Every level gained
	/// grants that level's energyWhenLvUp.
	/// </summary>
	public class PlayerGainExpGOP : GameOPBase
	{
		public int exp;
		public PlayerLevelExpData oldLevel;
		public PlayerLevelExpData newLevel;
		private int gainedExp;
		private int gainedEnergy;

		public PlayerGainExpGOP(int exp)
		{
			this.exp = exp;
		}

		public override string levelConstriantName
		{
			get { return SubSystemType.NoConstraint.ToString(); }
		}

		public override GameOPResultCode execute(PlayerData playerData)
		{
			if (result == GameOPResultCode.NotExcute)
			{
				if (!isLevelConstraintMet(playerData))
				{
					// This op reports NotMetLevelConstraint, where the hero ops report
					// PlayerLevelIsNotEnough.
					return result = GameOPResultCode.NotMetLevelConstraint;
				}
				if (exp <= 0)
				{
					return result = GameOPResultCode.InvalidInput;
				}
				PlayerDBEntity player = playerData.playerDBEntity;
				int maximumExp = PlayerLevelExcelManager.Instance.getMaximumPlayerExp();
				if (player.exp >= maximumExp)
				{
					return result = GameOPResultCode.ReachMaxPlayerLevel;
				}

				oldLevel = player.levelData;
				// Worked example: exp 300 with player.exp 9900 and a maximum of 10000 gives 100.
				// The code is then SuccessButMaxPlayerLevel.
				gainedExp = Math.Min(exp, maximumExp - player.exp);
				player.exp += gainedExp;
				newLevel = player.levelData;

				gainedEnergy = 0;
				// Covers every level crossed, from oldLevel + 1 to newLevel inclusive. Going from
				// 4 to 6 adds the energy of rows 5 and 6. The loop runs zero times without a level
				// change, and a level with no row adds nothing.
				for (int level = oldLevel.level + 1; level <= newLevel.level; level++)
				{
					PlayerLevelExcelEntity levelExcel = PlayerLevelExcelManager.Instance.GetDataByID(level);
					if (levelExcel != null)
					{
						gainedEnergy += levelExcel.energyWhenLvUp;
					}
				}
				// Added with no upper cap.
				player.currentEnergy += gainedEnergy;

				DataFactoryBase.Instance.createLogPlayerExp(playerData, this);
				// The level-up hooks run only when the level actually changed, and after the log.
				if (newLevel.level != oldLevel.level)
				{
					playerData.computPlayerLevelUp(oldLevel, newLevel);
					playerData.onLevelUp();
				}

				return result = gainedExp < exp ? GameOPResultCode.SuccessButMaxPlayerLevel : GameOPResultCode.Success;
			}
			return result;
		}

		public override GameOPResultCode rollback(PlayerData playerData)
		{
			if (result.IsGeneralSuccsess())
			{
				// Subtracts the saved amounts, not exp, so a capped gain is reversed exactly.
				playerData.playerDBEntity.exp -= gainedExp;
				playerData.playerDBEntity.currentEnergy -= gainedEnergy;
			}
			return result = GameOPResultCode.NotExcute;
		}
	}

	/// <summary>
	/// Brings energy up to now (RefreshEnergyGOP), then reports the energy and the time the next
	/// whole point arrives; DateTime.MaxValue while energy is full.
	/// </summary>
	public class CheckEnergyGOP : GameOPBase
	{
		public float currentTimeEnergy;
		public DateTime nextEnergyTime;

		public override string levelConstriantName
		{
			get { return SubSystemType.NoConstraint.ToString(); }
		}

		public override GameOPResultCode execute(PlayerData playerData)
		{
			// Its result is not read. This op has no NotExcute guard and recomputes on every call.
			new RefreshEnergyGOP().execute(playerData);

			PlayerDBEntity player = playerData.playerDBEntity;
			currentTimeEnergy = player.currentEnergy;
			// At or above the level's maximum no point is pending, so the time is
			// DateTime.MaxValue.
			if (currentTimeEnergy >= player.levelData.playerLevelData.maximumEnergy)
			{
				nextEnergyTime = DateTime.MaxValue;
				return result = GameOPResultCode.SuccessButFullEnergy;
			}
			// The fraction already recovered shortens the wait, e.g. 4.25 energy at 300 seconds a
			// point waits 225 seconds.
			float missing = 1f - (currentTimeEnergy - (float)Math.Floor(currentTimeEnergy));
			// The wait is counted from player.energyTime.
			nextEnergyTime = player.energyTime.AddSeconds(missing * GameDefinitions.Instance.SECONDS_TO_RECOVERY_ONE_ENERGY);
			return result = GameOPResultCode.Success;
		}
	}

	/// <summary>
	/// Adds energy after bringing it up to now; energy may go above the level's maximum.
	/// </summary>
	public class GainEnergyGOP : GameOPBase
	{
		public int energy;

		public GainEnergyGOP(int energy)
		{
			this.energy = energy;
		}

		public override string levelConstriantName
		{
			get { return SubSystemType.NoConstraint.ToString(); }
		}

		public override GameOPResultCode execute(PlayerData playerData)
		{
			if (result == GameOPResultCode.NotExcute)
			{
				if (energy <= 0)
				{
					// Zero or negative energy changes nothing; the refresh is not even run.
					return result = GameOPResultCode.EnergyNoChange;
				}
				new RefreshEnergyGOP().execute(playerData);
				playerData.playerDBEntity.currentEnergy += energy;
				if (playerData.playerDBEntity.currentEnergy >= playerData.playerDBEntity.levelData.playerLevelData.maximumEnergy)
				{
					return result = GameOPResultCode.SuccessButFullEnergy;
				}
				return result = GameOPResultCode.Success;
			}
			return result;
		}

		public override GameOPResultCode rollback(PlayerData playerData)
		{
			if (result.IsGeneralSuccsess())
			{
				// Only the added energy is taken back; the refresh done before it stays.
				playerData.playerDBEntity.currentEnergy -= energy;
			}
			return result = GameOPResultCode.NotExcute;
		}
	}

	/// <summary>
	/// Spends energy after bringing it up to now; refused when the energy is not enough.
	/// </summary>
	public class LoseEnergyGOP : GameOPBase
	{
		public int energy;

		public LoseEnergyGOP(int energy)
		{
			this.energy = energy;
		}

		public override string levelConstriantName
		{
			get { return SubSystemType.NoConstraint.ToString(); }
		}

		public override GameOPResultCode execute(PlayerData playerData)
		{
			if (result == GameOPResultCode.NotExcute)
			{
				if (energy <= 0)
				{
					return result = GameOPResultCode.EnergyNoChange;
				}
				new RefreshEnergyGOP().execute(playerData);
				// Compared after the refresh, so energy recovered up to now counts toward the
				// cost.
				if (playerData.playerDBEntity.currentEnergy < energy)
				{
					return result = GameOPResultCode.EnergyIsNotEnough;
				}
				playerData.playerDBEntity.currentEnergy -= energy;
				return result = GameOPResultCode.Success;
			}
			return result;
		}

		public override GameOPResultCode rollback(PlayerData playerData)
		{
			if (result.IsGeneralSuccsess())
			{
				playerData.playerDBEntity.currentEnergy += energy;
			}
			return result = GameOPResultCode.NotExcute;
		}
	}

	/// <summary>
	/// Sets the player's picture and frame names.
	/// </summary>
	public class ChangePlayerPicGOP : GameOPBase
	{
		public string picName;
		public string frameName;
		private string oldPicName;
		private string oldFrameName;

		public ChangePlayerPicGOP(string picName, string frameName)
		{
			this.picName = picName;
			this.frameName = frameName;
		}

		public override string levelConstriantName
		{
			get { return SubSystemType.NoConstraint.ToString(); }
		}

		public override GameOPResultCode execute(PlayerData playerData)
		{
			if (result == GameOPResultCode.NotExcute)
			{
				// Both names are required. Null or empty in either one refuses without changing
				// anything.
				if (string.IsNullOrEmpty(picName) || string.IsNullOrEmpty(frameName))
				{
					return result = GameOPResultCode.NoNicknameOrPicNameData;
				}
				oldPicName = playerData.playerDBEntity.picName;
				oldFrameName = playerData.playerDBEntity.frameName;
				playerData.playerDBEntity.picName = picName;
				playerData.playerDBEntity.frameName = frameName;
				return result = GameOPResultCode.Success;
			}
			return result;
		}

		public override GameOPResultCode rollback(PlayerData playerData)
		{
			if (result.IsGeneralSuccsess())
			{
				playerData.playerDBEntity.picName = oldPicName;
				playerData.playerDBEntity.frameName = oldFrameName;
			}
			return result = GameOPResultCode.NotExcute;
		}
	}

	/// <summary>
	/// Runs the daily reset when PLAYER_FUNCTION_REFRESH_RULE has an event between
	/// playerFunctionTime and now: the day's purchase and use counters go back to zero, the arena
	/// quota to the VIP level's count, and the sign-in moves to the next day (to day 1 in a new
	/// month).
	/// </summary>
	public class CheckPlayerFunctionsTimeGOP : GameOPBase
	{
		/// <summary>
		/// A clone taken before the reset. rollback copies back only the fields the reset changes.
		/// </summary>
		private PlayerDBEntity before;

		public override string levelConstriantName
		{
			get { return SubSystemType.NoConstraint.ToString(); }
		}

		public override GameOPResultCode execute(PlayerData playerData)
		{
			if (result == GameOPResultCode.NotExcute)
			{
				PlayerDBEntity player = playerData.playerDBEntity;
				DateTime nowTime = playerData.synchronizedNowTime;
				DorvimexTuple<DateTime, string> refreshEvent;
				// With no refresh event between the last reset and now, nothing changes. The
				// Success code then also keeps rollback from acting.
				if (!GameDefinitions.Instance.PLAYER_FUNCTION_REFRESH_RULE.getFirstEvent(player.playerFunctionTime, nowTime, out refreshEvent))
				{
					return result = GameOPResultCode.Success;
				}
				before = (PlayerDBEntity)player.Clone();

				player.midasHandCount = 0;
				player.buyEnergyCount = 0;
				player.arenaBuyCount = 0;
				player.skillPointBuyCount = 0;
				player.serverWideChatTimes = 0;
				player.hyperArenaAttackCount = 0;
				// The arena quota is refilled to the VIP level's count rather than zeroed.
				player.arenaQuota = player.VIPLevelData.vipExcelData.arenaCount;

				// A reset in a different year or month restarts sign-in at day 1.
				if (player.playerFunctionTime.Year != nowTime.Year || player.playerFunctionTime.Month != nowTime.Month)
				{
					player.dailyBonusCount = 1;
					player.isNormalDailyBonusGot = false;
				}
				else if (player.isNormalDailyBonusGot)
				{
					// In the same month, only a claimed day moves sign-in forward. An unclaimed
					// day keeps the same count for the next claim.
					player.dailyBonusCount += 1;
					player.isNormalDailyBonusGot = false;
				}

				// Moving the mark to now means the next check only sees later refresh events.
				player.playerFunctionTime = nowTime;
				return result = GameOPResultCode.SuccessButRefreshTime;
			}
			return result;
		}

		public override GameOPResultCode rollback(PlayerData playerData)
		{
			// Matched on SuccessButRefreshTime because plain Success means no reset happened.
			if (result == GameOPResultCode.SuccessButRefreshTime)
			{
				PlayerDBEntity player = playerData.playerDBEntity;
				player.midasHandCount = before.midasHandCount;
				player.buyEnergyCount = before.buyEnergyCount;
				player.arenaBuyCount = before.arenaBuyCount;
				player.skillPointBuyCount = before.skillPointBuyCount;
				player.serverWideChatTimes = before.serverWideChatTimes;
				player.hyperArenaAttackCount = before.hyperArenaAttackCount;
				player.arenaQuota = before.arenaQuota;
				player.dailyBonusCount = before.dailyBonusCount;
				player.isNormalDailyBonusGot = before.isNormalDailyBonusGot;
				player.playerFunctionTime = before.playerFunctionTime;
			}
			return result = GameOPResultCode.NotExcute;
		}
	}
}
