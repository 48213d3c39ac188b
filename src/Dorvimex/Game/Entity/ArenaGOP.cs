/*
 * Four arena operations that change the player's arena fields, all following one pattern. execute
 * checks the state, saves the values it is about to change, writes the new ones and stores its
 * result, so a later call just returns that result. rollback writes the saved values back only
 * when the stored result counts as success, then resets the result to NotExcute so the operation
 * can run again. The quota purchase and the cooldown release pay through a DeleteItemGOP they keep
 * and undo it in their rollback; the two fight operations move a mission counter up on execute and
 * down on rollback.
 */
using System;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
	/// <summary>
	/// Starts an arena fight: spends one arena quota and starts the re-challenge cooldown, which
	/// lasts ARENA_OPPONENT_REFRESH_CD seconds from arenaCooldown.
	/// </summary>
	public class ArenaFightGOP : GameOPBase
	{
		public HeroTeamDBEntity heroTeam;
		/// <summary>
		/// Quota and cooldown as they were before execute changed them; rollback writes them back
		/// rather than adding one to the quota.
		/// </summary>
		private int oldQuota;
		private DateTime oldCooldown;

		public ArenaFightGOP(HeroTeamDBEntity heroTeam)
		{
			this.heroTeam = heroTeam;
		}

		public override string levelConstriantName
		{
			get { return SubSystemType.ArenaPage.ToString(); }
		}

		public GameOPResultCode check(PlayerData playerData)
		{
			if (!isLevelConstraintMet(playerData))
			{
				return GameOPResultCode.PlayerLevelIsNotEnough;
			}
			// A null or empty team is refused before the size check, so heroCount is never read on
			// a null team below.
			if (heroTeam == null || heroTeam.heroCount() == 0)
			{
				return GameOPResultCode.NoHeroSelected;
			}
			// A team must be exactly HEROES_PER_TEAM heroes with no mercenary, and getHeroList
			// must return as many heroes as the team counts, so a team whose heroes do not all
			// resolve fails here.
			if (heroTeam.mercenaryData != null || heroTeam.heroCount() != GameDefinitions.Instance.HEROES_PER_TEAM
				|| heroTeam.getHeroList(playerData, false).Count != heroTeam.heroCount())
			{
				return GameOPResultCode.HeroPerTeamNotMatched;
			}
			if (playerData.playerDBEntity.arenaQuota <= 0)
			{
				return GameOPResultCode.ArenaFightHasNoQuota;
			}
			// Any cooldown left, even part of a second, blocks the fight; the fight is allowed
			// once the remaining time is zero or below.
			if (playerData.getNextArenaRefreshOpponentCooldown().TotalSeconds > 0)
			{
				return GameOPResultCode.ArenaFightIsOnCooldown;
			}
			return GameOPResultCode.Success;
		}

		public override GameOPResultCode execute(PlayerData playerData)
		{
			// Only the first call does the work; later calls return the stored result until
			// rollback resets it.
			if (result == GameOPResultCode.NotExcute)
			{
				GameOPResultCode checkCode = check(playerData);
				if (!checkCode.IsGeneralSuccsess())
				{
					// A failed check is stored as the result, so rollback does nothing for it.
					return result = checkCode;
				}
				PlayerDBEntity player = playerData.playerDBEntity;
				oldQuota = player.arenaQuota;
				oldCooldown = player.arenaCooldown;
				player.arenaQuota -= 1;
				// The cooldown starts at the current synchronized time, so the next check reports
				// it until it has run out.
				player.arenaCooldown = playerData.synchronizedNowTime;
				playerData.missionController.addMissionCount(MissionRequireType.ArenaFightCount, 1, string.Empty);
				return result = GameOPResultCode.Success;
			}
			return result;
		}

		public override GameOPResultCode rollback(PlayerData playerData)
		{
			if (result.IsGeneralSuccsess())
			{
				playerData.playerDBEntity.arenaQuota = oldQuota;
				playerData.playerDBEntity.arenaCooldown = oldCooldown;
				// Takes back the one fight counted on execute.
				playerData.missionController.addMissionCount(MissionRequireType.ArenaFightCount, -1, string.Empty);
			}
			return result = GameOPResultCode.NotExcute;
		}
	}

	/// <summary>
	/// Starts a summit arena fight with three teams of heroes: the VIP level gives the attacks a
	/// day (hyperArenaCount) and the wait between attacks (hyperArenaCd).
	/// </summary>
	public class HyperArenaFightGOP : GameOPBase
	{
		public HeroTeamDBEntity heroTeam;
		/// <summary>
		/// Only the attack time is saved; the attack count is undone by subtracting one.
		/// </summary>
		private DateTime oldAttackTime;

		public HyperArenaFightGOP(HeroTeamDBEntity heroTeam)
		{
			this.heroTeam = heroTeam;
		}

		public override string levelConstriantName
		{
			get { return SubSystemType.HyperArena.ToString(); }
		}

		public GameOPResultCode check(PlayerData playerData)
		{
			PlayerDBEntity player = playerData.playerDBEntity;
			// A player with isHyperArena false gets the same refusal as one below the level
			// constraint.
			if (!isLevelConstraintMet(playerData) || !player.isHyperArena)
			{
				return GameOPResultCode.HyperArenaNotAvailable;
			}
			// Three full teams, 3 × HEROES_PER_TEAM heroes in one HeroTeamDBEntity, with no
			// mercenary and every hero returned by getHeroList.
			if (heroTeam == null || heroTeam.mercenaryData != null || heroTeam.heroCount() != GameDefinitions.Instance.HEROES_PER_TEAM * 3
				|| heroTeam.getHeroList(playerData, false).Count != heroTeam.heroCount())
			{
				return GameOPResultCode.HyperArenaRequestNineHeroes;
			}
			VIPExcelEntity vip = player.VIPLevelData.vipExcelData;
			// With hyperArenaCount 5, attacks are allowed while the count is 0 to 4 and the sixth
			// is refused.
			if (player.hyperArenaAttackCount >= vip.hyperArenaCount)
			{
				return GameOPResultCode.HyperArenaNoQuota;
			}
			// The wait ends exactly at last attack + hyperArenaCd: with a 30-minute wait after a
			// 10:00 attack, 10:20 is refused and 10:30 is allowed.
			if (player.hyperArenaAttackTime + vip.hyperArenaCd > playerData.synchronizedNowTime)
			{
				return GameOPResultCode.HyperArenaFightAttckTimeLimit;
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
				PlayerDBEntity player = playerData.playerDBEntity;
				oldAttackTime = player.hyperArenaAttackTime;
				player.hyperArenaAttackCount += 1;
				player.hyperArenaAttackTime = playerData.synchronizedNowTime;
				playerData.missionController.addMissionCount(MissionRequireType.HyperArenaFightCount, 1, string.Empty);
				return result = GameOPResultCode.Success;
			}
			return result;
		}

		public override GameOPResultCode rollback(PlayerData playerData)
		{
			if (result.IsGeneralSuccsess())
			{
				playerData.playerDBEntity.hyperArenaAttackCount -= 1;
				playerData.playerDBEntity.hyperArenaAttackTime = oldAttackTime;
				playerData.missionController.addMissionCount(MissionRequireType.HyperArenaFightCount, -1, string.Empty);
			}
			return result = GameOPResultCode.NotExcute;
		}
	}

	/// <summary>
	/// Buys the day's arena quota again: the n-th purchase of the day costs ARENA_BUY_QUOTA_PRICE[n]
	/// of ARENA_BUY_QUOTA_ITEM_ID, and the VIP level limits the purchases.
	/// </summary>
	public class ArenaBuyQuotaGOP : GameOPBase
	{
		/// <summary>
		/// The payment for this purchase, made on each execute that passes the price and count
		/// checks.
		/// </summary>
		private DeleteItemGOP deleteGOP;
		private int oldQuota;

		public override string levelConstriantName
		{
			get { return SubSystemType.ArenaPage.ToString(); }
		}

		public override GameOPResultCode execute(PlayerData playerData)
		{
			if (result == GameOPResultCode.NotExcute)
			{
				if (!isLevelConstraintMet(playerData))
				{
					return result = GameOPResultCode.PlayerLevelIsNotEnough;
				}
				PlayerDBEntity player = playerData.playerDBEntity;
				int price = player.getNextBuyArenaQuotaPrice();
				// A negative price from getNextBuyArenaQuotaPrice and reaching the VIP level's
				// arenaBuyCount both mean no purchase is left; with arenaBuyCount 2, the third
				// purchase is refused.
				if (price < 0 || player.arenaBuyCount >= player.VIPLevelData.vipExcelData.arenaBuyCount)
				{
					return result = GameOPResultCode.BuyArenaReachMaximumCount;
				}
				deleteGOP = new DeleteItemGOP(GameDefinitions.Instance.ARENA_BUY_QUOTA_ITEM_ID, price, true);
				// The price is taken before any arena field changes, so a failed payment leaves
				// quota and buy count untouched, and the failed result keeps rollback away from
				// them.
				GameOPResultCode deleteCode = deleteGOP.execute(playerData);
				if (!deleteCode.IsGeneralSuccsess())
				{
					return result = deleteCode;
				}
				oldQuota = player.arenaQuota;
				// Each purchase adds the VIP level's arenaCount to what is left rather than
				// setting the quota.
				player.arenaQuota += player.VIPLevelData.vipExcelData.arenaCount;
				player.arenaBuyCount += 1;
				return result = GameOPResultCode.Success;
			}
			return result;
		}

		public override GameOPResultCode rollback(PlayerData playerData)
		{
			if (result.IsGeneralSuccsess())
			{
				playerData.playerDBEntity.arenaQuota = oldQuota;
				playerData.playerDBEntity.arenaBuyCount -= 1;
				// The price is refunded after the arena fields are restored.
				deleteGOP.rollback(playerData);
			}
			return result = GameOPResultCode.NotExcute;
		}
	}

	/// <summary>
	/// Ends the arena re-challenge cooldown for ARENA_OPPONENT_REFRESH_PRICE, for VIP levels that
	/// allow it.
	/// </summary>
	public class ArenaRelaseCooldownGOP : GameOPBase
	{
		private DeleteItemGOP deleteGOP;
		private DateTime oldCooldown;

		public override string levelConstriantName
		{
			get { return SubSystemType.ArenaPage.ToString(); }
		}

		public override GameOPResultCode execute(PlayerData playerData)
		{
			if (result == GameOPResultCode.NotExcute)
			{
				if (!isLevelConstraintMet(playerData))
				{
					return result = GameOPResultCode.PlayerLevelIsNotEnough;
				}
				// The VIP level's arenaRelaseCooldown flag is checked before the cooldown and the
				// price are looked at.
				if (!playerData.playerDBEntity.VIPLevelData.vipExcelData.arenaRelaseCooldown)
				{
					return result = GameOPResultCode.YouDoNotReachVIPLevel;
				}
				// Paying is refused when no cooldown remains, so nothing is spent for no effect.
				if (playerData.getNextArenaRefreshOpponentCooldown().TotalSeconds <= 0)
				{
					return result = GameOPResultCode.ArenaFightIsNotOnCooldown;
				}
				ItemDBEntity price = GameDefinitions.Instance.ARENA_OPPONENT_REFRESH_PRICE;
				deleteGOP = new DeleteItemGOP(price.itemId, price.quantity, true);
				GameOPResultCode deleteCode = deleteGOP.execute(playerData);
				if (!deleteCode.IsGeneralSuccsess())
				{
					return result = deleteCode;
				}
				oldCooldown = playerData.playerDBEntity.arenaCooldown;
				// DateTime.MinValue puts the cooldown's start as far back as it can go, so the
				// cooldown counted from it is already over.
				playerData.playerDBEntity.arenaCooldown = DateTime.MinValue;
				return result = GameOPResultCode.Success;
			}
			return result;
		}

		public override GameOPResultCode rollback(PlayerData playerData)
		{
			if (result.IsGeneralSuccsess())
			{
				playerData.playerDBEntity.arenaCooldown = oldCooldown;
				deleteGOP.rollback(playerData);
			}
			return result = GameOPResultCode.NotExcute;
		}
	}
}
