/*
 * Raises one hero skill by a requested number of levels, and regenerates skill points over time.
 * RaiseSkillLevelGOP first runs RefreshSkillPointGOP so the quota counts elapsed time. It then
 * validates the request, removes the level-up cost through DeleteItemGOP, lowers the quota and
 * sets the new level. Last, it pushes mission counts and fight-power totals. Both ops read and
 * write the shared playerDBEntity fields skillPointQuota and skillRefreshTime, and each acts only
 * while its result is still NotExcute.
 */
using System;

namespace Dorvimex.Game.Entity
{
	public class RaiseSkillLevelGOP : GameOPBase
	{
		public int heroId;
		public int skillId;
		public int quantity;
		/// <summary>
		/// Both stay -1 until the skill is found. After that both hold the current level, and
		/// toLevel moves to the new level only when execute succeeds.
		/// </summary>
		public int fromLevel = -1;
		public int toLevel = -1;

		/// <summary>
		/// Filled in by execute, so callers can read the hero, the skill, the summed cost and the
		/// cost item afterwards.
		/// </summary>
		public HeroDBEntity targetHero;
		public HeroSkillDBEntity targetSkill;
		public int totalGold;
		public ItemDBEntity costItem;
		
		public RaiseSkillLevelGOP(int heroId, int skillId, int quantity = 1)
			: base()
		{
			this.heroId = heroId;
			this.skillId = skillId;
			this.quantity = quantity;
		}

		public override string levelConstriantName
		{
			get
			{
				return Utilities.SubSystemType.HeroSkill.ToString();
			}
		}

		public override Utilities.GameOPResultCode execute(PlayerData playerData)
		{
			// Only a fresh op runs. Once result holds a code, another call returns that code
			// without touching player data.
			if (result == Utilities.GameOPResultCode.NotExcute)
			{
				if (!playerData.isSubSystemAvalible(levelConstriantName))
				{
					result = Utilities.GameOPResultCode.NotOpenGame;
					return result;
				}

				// get target hero
				if (!playerData.heroDictionary.ContainsKey(heroId))
				{
					result = Utilities.GameOPResultCode.HeroDoesntExist;
					return result;
				}
				targetHero = playerData.heroDictionary[heroId];

				// check target skill exist
				targetSkill = targetHero.getSkillById(playerData, skillId);
				if (targetSkill == null)
				{
					result = Utilities.GameOPResultCode.UnknownLevelUpMethod;
					return result;
				}
				this.fromLevel = targetSkill.level;
				this.toLevel = targetSkill.level;

				// check quantity > 0
				if (quantity <= 0)
				{
					result = Utilities.GameOPResultCode.InvalidFormat;
					return result;
				}
				// refresh skillpoint
				RefreshSkillPointGOP refreshSkillPointGOP = new RefreshSkillPointGOP();
				// Refreshing first lets the quota check below count points regenerated since the
				// last refresh. Its own result code is not inspected, so SkillNotRefresh or
				// SkillPointFull still continue.
				refreshSkillPointGOP.execute(playerData);

				// check player have enough sp
				if (playerData.playerDBEntity.skillPointQuota < quantity)
				{
					result = Utilities.GameOPResultCode.NotEnoughSkillPoint;
					return result;
				}

				// check hero can uplevel this skill / is unlock
				if (!targetSkill.excelData.isUnlock(targetHero))
				{
					result = Utilities.GameOPResultCode.UnknownSkillLevel;
					return result;
				}

				// These locals shadow the fields of the same names. For example, level 3 with
				// quantity 2 gives toLevel 5, which is rejected if maxLevel is 4.
				int maxLevel = targetSkill.getMaxLevel(targetHero);
				int fromLevel = targetSkill.level;
				int toLevel = fromLevel + quantity;

				// check hero can upgrade to the level want to upgrade
				if (toLevel > maxLevel)
				{
					result = Utilities.GameOPResultCode.ExceedMaxSkillLevel;
					return result;
				}

				// Fight power is captured before the level changes so the gain can be passed to
				// missions and to the totals update.
				int originalFightPower = targetHero.getFightPower(playerData, true);

				bool foundError = false;
				this.totalGold = 0;
				// get total gold cost
				for (int i = fromLevel; i < fromLevel + quantity; i++)
				{
					int goldCost = targetSkill.excelData.getGoldVale(i);
					if (goldCost == -1)
					{
						foundError = true;
						break;
					}
					this.totalGold += goldCost;
				}
				if (foundError)
				{
					return Utilities.GameOPResultCode.UnknownSkillLevel;
				}
				// reduce gold
				costItem = new ItemDBEntity(targetSkill.excelData.levelUpCostItem, this.totalGold, 0);
				DeleteItemGOP deleteItemGOP;
				deleteItemGOP = new DeleteItemGOP(targetSkill.excelData.levelUpCostItem, this.totalGold, true);
				deleteItemGOP.execute(playerData);

				if (deleteItemGOP.result < 0)
				{
					this.result = deleteItemGOP.result;
					return this.result;
				}

				// If the quota is at or above the VIP cap before spending, the regeneration clock
				// restarts now, so time spent full does not count toward the next point.
				if (playerData.playerDBEntity.skillPointQuota >= playerData.playerDBEntity.VIPLevelData.vipExcelData.maxSkillPoint)
				{
					playerData.playerDBEntity.skillRefreshTime = playerData.synchronizedNowTime;
				}

				// reduce sp
				playerData.playerDBEntity.skillPointQuota -= quantity;

				// increase skill level
				targetSkill.level = toLevel;
				int newFightPower = targetHero.getFightPower(playerData, true);
				this.toLevel = toLevel;

				playerData.missionController.addMissionCount(Utilities.MissionRequireType.TargetHeroIncreaseSkillLevel, quantity, this.targetHero.heroId.ToString());
				// The fight-power mission receives the gain measured against the stored
				// targetHero.fightPower, which is overwritten just after.
				playerData.missionController.addMissionCount(Utilities.MissionRequireType.TargetHeroIncreaseFightPower, newFightPower - this.targetHero.fightPower, this.targetHero.heroId.ToString());
				playerData.missionController.addMissionCount(Utilities.MissionRequireType.IncreaseSkill, quantity, string.Empty);
				targetHero.fightPower = newFightPower;

				UpdateTotalAndMaxFightPowerGOP updateTotalAndMaxFightPowerGOP = new UpdateTotalAndMaxFightPowerGOP(targetHero, originalFightPower, newFightPower);
				updateTotalAndMaxFightPowerGOP.execute(playerData);

				CheckTutorialWhenSetPlayerFlag_GOP checkTutorialWhenSetPlayerFlag_GOP = new CheckTutorialWhenSetPlayerFlag_GOP("TUTORIAL_FUNC_SKILL");
				checkTutorialWhenSetPlayerFlag_GOP.execute(playerData);

				result = Utilities.GameOPResultCode.Success;
			}
			return result;
		}

		public override Utilities.GameOPResultCode rollback(PlayerData playerData)
		{
			// Only resets the state so execute can run again. It restores no skill points, level
			// or items.
			result = Utilities.GameOPResultCode.NotExcute;
			return result;
		}
	}

	public class RefreshSkillPointGOP : GameOPBase
	{
		public RefreshSkillPointGOP()
			: base()
		{
		}

		public override string levelConstriantName
		{
			get
			{
				return Utilities.SubSystemType.HeroSkill.ToString();
			}
		}

		public override Utilities.GameOPResultCode execute(PlayerData playerData)
		{
			if (result == Utilities.GameOPResultCode.NotExcute)
			{
				if (!playerData.isSubSystemAvalible(levelConstriantName))
				{
					result = Utilities.GameOPResultCode.NotOpenGame;
					return result;
				}

				// Get max value
				VIPExcelEntity data = playerData.playerDBEntity.VIPLevelData.vipExcelData;
				if (data == null)
				{
					result = Utilities.GameOPResultCode.VIPLevelNull;
					return result;
				}

				int maxSkillPoint = data.maxSkillPoint;
				int nowSkill = playerData.playerDBEntity.skillPointQuota;
				DateTime refreshTime = playerData.playerDBEntity.skillRefreshTime;
				DateTime now = playerData.synchronizedNowTime;
				TimeSpan duration = now.Subtract(refreshTime);

				// Points granted are the whole refresh periods elapsed since skillRefreshTime,
				// capped by the room left under the cap. For example, with max 10, current 7, a 60
				// s period and 200 s elapsed: floor(200/60) = 3, min(3, 3) = 3, and the quota
				// becomes 10.
				int skillPointNeed = maxSkillPoint - nowSkill;
				// Calculate how much skill point will generate
				int skillPointCanSupply = (int)System.Math.Floor(duration.TotalSeconds / data.skillPointRefreshTime.TotalSeconds);

				int skillToSup = System.Math.Min(skillPointNeed, skillPointCanSupply);

				// Zero or negative means the quota is already at or above the cap, or less than
				// one period has passed. Quota and clock are then left unchanged.
				if (skillToSup <= 0)
				{
					result = Utilities.GameOPResultCode.SkillNotRefresh;
					return result;
				}
				// Set value
				playerData.playerDBEntity.skillPointQuota += skillToSup;

				// Reaching the cap restarts the clock at now and drops the leftover partial time.
				// Otherwise the clock advances by exactly the periods used and keeps the
				// remainder. For example, 130 s with 60 s periods gives 2 points, and the clock
				// moves 120 s, leaving 10 s toward the next point.
				if (playerData.playerDBEntity.skillPointQuota == maxSkillPoint)
				{
					playerData.playerDBEntity.skillRefreshTime = playerData.synchronizedNowTime;
					result = Utilities.GameOPResultCode.SkillPointFull;
					return result;
				}
				playerData.playerDBEntity.skillRefreshTime = playerData.playerDBEntity.skillRefreshTime.AddSeconds(skillToSup * data.skillPointRefreshTime.TotalSeconds);

				result = Utilities.GameOPResultCode.Success;
			}
			return result;
		}

		public override Utilities.GameOPResultCode rollback(PlayerData playerData)
		{
			result = Utilities.GameOPResultCode.NotExcute;
			return result;
		}
	}
}
