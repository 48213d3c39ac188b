/*
 * Game operations on one hero: exp gain, star-up, rank-up, filling an equip slot and settling an
 * enchant roll. Each execute checks the subsystem's level constraint and that the hero exists,
 * changes the hero record inside playerData, adjusts mission counters and, except for the enchant
 * op, writes a log through DataFactoryBase, keeping its outcome in result. Every class but
 * HeroRankUpGOP acts only while result is NotExcute, so a repeated execute returns the stored
 * code. rollback undoes the change only after a general success, using values saved during
 * execute, and always sets result back to NotExcute so the op can run again. Star-up and equip pay
 * with items through a DeleteItemGOP that their check builds, and it is run and rolled back with
 * them.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
	/// <summary>
	/// Adds exp to a hero, capped by the hero level table and by the maximum hero level of the
	/// player's level.
	/// </summary>
	public class HeroGainExpGOP : GameOPBase
	{
		public int heroId;
		public int exp;
		public HeroDBEntity hero;
		public HeroLevelExpData oldLevel;
		public HeroLevelExpData newLevel;
		/// <summary>
		/// Kept so rollback removes exactly what execute added, which can be less than exp once the
		/// caps apply.
		/// </summary>
		private int gainedExp;
		private int gainedLevel;

		public HeroGainExpGOP(int heroId, int exp)
		{
			this.heroId = heroId;
			this.exp = exp;
		}

		public override string levelConstriantName
		{
			get { return SubSystemType.NoConstraint.ToString(); }
		}

		public override GameOPResultCode execute(PlayerData playerData)
		{
			// Without this guard a second execute would add the exp again; instead it returns the
			// stored code.
			if (result == GameOPResultCode.NotExcute)
			{
				if (!isLevelConstraintMet(playerData))
				{
					return result = GameOPResultCode.PlayerLevelIsNotEnough;
				}
				if (!playerData.heroDictionary.ContainsKey(heroId))
				{
					return result = GameOPResultCode.HeroNotFound;
				}
				if (exp <= 0)
				{
					return result = GameOPResultCode.InvalidInput;
				}
				hero = playerData.heroDictionary[heroId];

				// There are two ceilings, one from the hero level table and one from the player's
				// current level, and reaching either one refuses the gain with its own code.
				int heroMaximumExp = HeroLevelExcelManager.Instance.getMaximumExp();
				if (hero.exp >= heroMaximumExp)
				{
					return result = GameOPResultCode.ReachMaxLevelByHeroLevel;
				}
				int playerMaximumExp = PlayerLevelExcelManager.Instance.getMaximumHeroExp(playerData.playerDBEntity.levelData.level);
				if (hero.exp >= playerMaximumExp)
				{
					return result = GameOPResultCode.ReachMaxLevelByPlayerLevel;
				}

				// levelData is read before and after the exp change, and the difference between
				// the two levels gives gainedLevel.
				oldLevel = hero.levelData;
				// Worked example: exp 500, hero.exp 1200, caps 1500 and 1400 give min(500, 1400 -
				// 1200) = 200. hero.exp becomes 1400 and the code is SuccessButMaxHeroLevel,
				// because 200 < 500.
				gainedExp = Math.Min(exp, Math.Min(heroMaximumExp, playerMaximumExp) - hero.exp);
				hero.exp += gainedExp;
				newLevel = hero.levelData;
				gainedLevel = newLevel.level - oldLevel.level;
				addMissionCounts(playerData, gainedLevel);

				DataFactoryBase.Instance.createHeroChangeLog(playerData, this);
				// Either cap cutting the gain gives SuccessButMaxHeroLevel, including the
				// player-level cap.
				return result = gainedExp < exp ? GameOPResultCode.SuccessButMaxHeroLevel : GameOPResultCode.Success;
			}
			return result;
		}

		/// <summary>
		/// levels is negative when called from rollback. Zero skips all three counters.
		/// </summary>
		private void addMissionCounts(PlayerData playerData, int levels)
		{
			if (levels != 0)
			{
				playerData.missionController.addMissionCount(MissionRequireType.HeroLevelUpCount, levels, string.Empty);
				playerData.missionController.addMissionCount(MissionRequireType.TargetHeroIncreaseLevel, levels, heroId.ToString());
				// The hero id is the key for both the target mission and the history entry.
				playerData.missionController.addHistoryQuantity(playerData, PlayerHistroyType.HeroLevelUp, heroId, levels);
			}
		}

		public override GameOPResultCode rollback(PlayerData playerData)
		{
			// Every failure path in execute returns before anything changes, so failures have
			// nothing to undo.
			if (result.IsGeneralSuccsess())
			{
				hero.exp -= gainedExp;
				// Passing the negated level count takes back the mission and history counts that
				// execute added.
				addMissionCounts(playerData, -gainedLevel);
			}
			return result = GameOPResultCode.NotExcute;
		}
	}

	/// <summary>
	/// Raises a hero one star for the add-star price in the hero's soul gems.
	/// </summary>
	public class HeroStarUpGOP : GameOPBase
	{
		public int heroId;
		public HeroDBEntity hero;
		public int oldStar;
		public int newStar;
		private DeleteItemGOP deleteGOP;

		public HeroStarUpGOP(int heroId)
		{
			this.heroId = heroId;
		}

		public override string levelConstriantName
		{
			get { return SubSystemType.HeroStar.ToString(); }
		}

		/// <summary>
		/// Can also be called alone to preview. It sets hero and deleteGOP as side effects, and its
		/// final code is whatever checkDeletable reports for the price.
		/// </summary>
		public GameOPResultCode checkStarUp(PlayerData playerData)
		{
			if (!isLevelConstraintMet(playerData))
			{
				return GameOPResultCode.PlayerLevelIsNotEnough;
			}
			if (!playerData.heroDictionary.ContainsKey(heroId))
			{
				return GameOPResultCode.HeroNotFound;
			}
			hero = playerData.heroDictionary[heroId];
			// A null starPriceEntity means there is no price for a further star, which is treated
			// the same as being at the star limit.
			if (hero.star >= GameDefinitions.Instance.MAX_STAR_OF_HERO || hero.starPriceEntity == null)
			{
				return GameOPResultCode.HeroHasNoNextStar;
			}
			// The price is addStarPrice units of this hero's soul gem item.
			deleteGOP = new DeleteItemGOP(hero.heroExcelEntity.soulGemItemId, hero.starPriceEntity.addStarPrice, true);
			return deleteGOP.checkDeletable(playerData);
		}

		public override GameOPResultCode execute(PlayerData playerData)
		{
			if (result == GameOPResultCode.NotExcute)
			{
				GameOPResultCode checkCode = checkStarUp(playerData);
				if (!checkCode.IsGeneralSuccsess())
				{
					return result = checkCode;
				}
				// The return code is not read here; checkStarUp has just confirmed that the items
				// can be deleted.
				deleteGOP.execute(playerData);
				oldStar = hero.star;
				hero.star = oldStar + 1;
				newStar = hero.star;
				playerData.missionController.addMissionCount(MissionRequireType.TargetHeroIncreaseStar, 1, heroId.ToString());

				DataFactoryBase.Instance.createHeroChangeLog(playerData, this);
				return result = GameOPResultCode.Success;
			}
			return result;
		}

		public override GameOPResultCode rollback(PlayerData playerData)
		{
			if (result.IsGeneralSuccsess())
			{
				hero.star = oldStar;
				playerData.missionController.addMissionCount(MissionRequireType.TargetHeroIncreaseStar, -1, heroId.ToString());
				// The items are returned last, the reverse of the order in execute.
				deleteGOP.rollback(playerData);
			}
			return result = GameOPResultCode.NotExcute;
		}
	}

	/// <summary>
	/// Raises a hero one rank once every equip slot of the current rank is filled; the equipment
	/// is used up and the slots of the new rank start empty.
	/// </summary>
	public class HeroRankUpGOP : GameOPBase
	{
		public int heroId;
		public HeroDBEntity hero;
		public int oldRank;
		public int newRank;
		private Dictionary<int, int> oldEquipValues = new Dictionary<int, int>();

		public HeroRankUpGOP(int heroId)
		{
			this.heroId = heroId;
		}

		public override string levelConstriantName
		{
			get { return SubSystemType.HeroRank.ToString(); }
		}

		/// <summary>
		/// Unlike the other checks, this one writes result on every path, Success included, and
		/// execute depends on that.
		/// </summary>
		public GameOPResultCode check(PlayerData playerData)
		{
			if (!isLevelConstraintMet(playerData))
			{
				return result = GameOPResultCode.PlayerLevelIsNotEnough;
			}
			if (!playerData.heroDictionary.ContainsKey(heroId))
			{
				return result = GameOPResultCode.HeroNotFound;
			}
			hero = playerData.heroDictionary[heroId];
			if (hero.rankEntity == null)
			{
				return result = GameOPResultCode.HeroRankNotFound;
			}
			// A next rank exists only if the rank table has a row for this heroId at rank + 1.
			if (HeroRankExcelManager.Instance.getHeroRankEntity(heroId, hero.rank + 1) == null)
			{
				return result = GameOPResultCode.HeroHasNoNextRank;
			}
			// An enchantValue below 0 marks an empty slot, and every slot must be filled before
			// ranking up.
			foreach (ItemDBEntity equip in hero.equipItemDict.Values)
			{
				if (equip.enchantValue < 0)
				{
					return result = GameOPResultCode.SomeEquipIsEmpty;
				}
			}
			return result = GameOPResultCode.Success;
		}

		/// <summary>
		/// There is no NotExcute test here; check rewrites result on each call.
		/// </summary>
		public override GameOPResultCode execute(PlayerData playerData)
		{
			if (!check(playerData).IsGeneralSuccsess())
			{
				return result;
			}
			// Cleared so that running again after a rollback does not throw on a duplicate key in
			// Add. The values are taken before cleanAllEquip so rollback can put them back.
			oldEquipValues.Clear();
			foreach (KeyValuePair<int, HeroEquipDBEntity> equip in hero.equipDict)
			{
				oldEquipValues.Add(equip.Key, equip.Value.enchantValue);
			}
			oldRank = hero.rank;
			hero.rank = oldRank + 1;
			newRank = hero.rank;
			hero.cleanAllEquip();
			playerData.missionController.addMissionCount(MissionRequireType.HeroRankUpCount, 1, string.Empty);
			playerData.missionController.addMissionCount(MissionRequireType.TargetHeroIncreaseRank, 1, heroId.ToString());

			DataFactoryBase.Instance.createHeroChangeLog(playerData, this);
			return result = GameOPResultCode.Success;
		}

		public override GameOPResultCode rollback(PlayerData playerData)
		{
			if (result.IsGeneralSuccsess())
			{
				hero.rank = oldRank;
				foreach (KeyValuePair<int, int> equip in oldEquipValues)
				{
					// Each saved enchant value is written back to its slot by key.
					hero.equipDict[equip.Key].enchantValue = equip.Value;
				}
				playerData.missionController.addMissionCount(MissionRequireType.HeroRankUpCount, -1, string.Empty);
				playerData.missionController.addMissionCount(MissionRequireType.TargetHeroIncreaseRank, -1, heroId.ToString());
			}
			return result = GameOPResultCode.NotExcute;
		}
	}

	/// <summary>
	/// Puts one owned item of the slot's kind into an empty equip slot of a hero.
	/// </summary>
	public class HeroGetEquipGOP : GameOPBase
	{
		public int heroId;
		public int equipPos;
		public HeroDBEntity hero;
		public ItemDBEntity item;
		private DeleteItemGOP deleteGOP;

		public HeroGetEquipGOP(int heroId, int equipPos)
		{
			this.heroId = heroId;
			this.equipPos = equipPos;
		}

		public override string levelConstriantName
		{
			get { return SubSystemType.HeroEquip.ToString(); }
		}

		public GameOPResultCode check(PlayerData playerData)
		{
			if (!isLevelConstraintMet(playerData))
			{
				return GameOPResultCode.PlayerLevelIsNotEnough;
			}
			if (!playerData.heroDictionary.ContainsKey(heroId))
			{
				return GameOPResultCode.HeroNotFound;
			}
			hero = playerData.heroDictionary[heroId];
			if (hero.rankEntity == null)
			{
				return GameOPResultCode.HeroRankNotFound;
			}
			// Each slot already names the item it takes, so equipPos must be one of the hero's
			// current slots.
			Dictionary<int, ItemDBEntity> equipItems = hero.equipItemDict;
			if (!equipItems.ContainsKey(equipPos))
			{
				return GameOPResultCode.HeroEquipPositionError;
			}
			// Built before the filled-slot test only to read the slot's itemId. The quantity is 1,
			// and that is what gets taken from the inventory.
			item = new ItemDBEntity(equipItems[equipPos].itemId, 1, 0.0f);
			// An enchant value of 0 or more means the slot is already filled.
			if (equipItems[equipPos].enchantValue >= 0)
			{
				return GameOPResultCode.HeroEquipIsAlreadyExist;
			}
			if (item.excelData == null)
			{
				return GameOPResultCode.ItemNotFound;
			}
			if (hero.levelData.level < item.excelData.requireLevel)
			{
				return GameOPResultCode.HeroLevelIsNotEnough;
			}
			deleteGOP = new DeleteItemGOP(item.itemId, item.quantity, true);
			return deleteGOP.checkDeletable(playerData);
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
				deleteGOP.execute(playerData);
				// 0 marks the slot as filled at enchant 0; rollback writes -1 to make it empty
				// again.
				hero.changeEquipValue(playerData, equipPos, 0);
				playerData.missionController.addMissionCount(MissionRequireType.HeroEquipItemCount, 1, string.Empty);
				playerData.missionController.addMissionCount(MissionRequireType.TargetHeroIncreaseEquip, 1, heroId.ToString());

				// This op writes an equip log rather than the hero change log.
				DataFactoryBase.Instance.createHeroEquipLog(playerData, this);
				return result = GameOPResultCode.Success;
			}
			return result;
		}

		public override GameOPResultCode rollback(PlayerData playerData)
		{
			if (result.IsGeneralSuccsess())
			{
				hero.changeEquipValue(playerData, equipPos, -1);
				playerData.missionController.addMissionCount(MissionRequireType.HeroEquipItemCount, -1, string.Empty);
				playerData.missionController.addMissionCount(MissionRequireType.TargetHeroIncreaseEquip, -1, heroId.ToString());
				deleteGOP.rollback(playerData);
			}
			return result = GameOPResultCode.NotExcute;
		}
	}

	/// <summary>
	/// Settles the last enchant roll of one enchant slot: isKeep applies the rolled values
	/// (addValue) as the slot's values (param); either way the roll is cleared.
	/// </summary>
	public class ConfirmEnchantGOP : GameOPBase
	{
		public int heroId;
		public int enchantId;
		public bool isKeep;
		/// <summary>
		/// Keyed by the attribute objects themselves, so rollback writes back to the same
		/// instances. Each array holds param, then addValue.
		/// </summary>
		private Dictionary<EnchantDBEntity, float[]> oldValues = new Dictionary<EnchantDBEntity, float[]>();

		public ConfirmEnchantGOP(int heroId, int enchantId, bool isKeep)
		{
			this.heroId = heroId;
			this.enchantId = enchantId;
			this.isKeep = isKeep;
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
					return result = GameOPResultCode.PlayerLevelIsNotEnough;
				}
				if (!playerData.heroDictionary.ContainsKey(heroId))
				{
					return result = GameOPResultCode.HeroNotFound;
				}
				HeroDBEntity hero = playerData.heroDictionary[heroId];
				if (!hero.enchantDic.ContainsKey(enchantId))
				{
					return result = GameOPResultCode.InvalidInput;
				}
				// Cleared so that re-running after a rollback does not throw on a duplicate key.
				oldValues.Clear();
				foreach (EnchantDBEntity enchant in hero.enchantDic[enchantId].attributeDic.Values)
				{
					// Worked example: param 12 and addValue 15 give param 15 and addValue 0 when
					// kept, or param 12 and addValue 0 when discarded. Rollback restores 12 and 15
					// in both cases.
					oldValues.Add(enchant, new float[] { enchant.param, enchant.addValue });
					if (isKeep)
					{
						enchant.param = enchant.addValue;
					}
					enchant.addValue = 0f;
				}
				return result = GameOPResultCode.Success;
			}
			return result;
		}

		public override GameOPResultCode rollback(PlayerData playerData)
		{
			if (result.IsGeneralSuccsess())
			{
				foreach (KeyValuePair<EnchantDBEntity, float[]> old in oldValues)
				{
					old.Key.param = old.Value[0];
					old.Key.addValue = old.Value[1];
				}
			}
			return result = GameOPResultCode.NotExcute;
		}
	}
}
