using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Entity;

/// <summary>
/// The player's side of the coming battle: one BattleUnitData per hero, in team order.
/// </summary>
public static class HeroDataList
{
	public static List<BattleUnitData> List = new List<BattleUnitData>();

	public static void initialize()
	{
		List.Clear();
	}

	/// <summary>
	/// The team's heroes with the life their team entry carries; in the far quest, the life they
	/// kept from the quest's last fight.
	/// </summary>
	public static void initializeWithData(HeroTeamDBEntity team, bool isFarQuest)
	{
		List.Clear();
		foreach (var heroAndData in team.getHeroAndDataList(DataManager.Instance.GetPlayerData)) {
			HeroDBEntity hero = heroAndData.item1;
			SingleHeroFightData fightData = isFarQuest ? hero.farQuestFightData : heroAndData.item2;
			List.Add(new BattleUnitData(hero, fightData, false));
		}
	}

	/// <summary>
	/// The heroes at full life, as they are; isPVP (the summit's first round) takes them so too, as its
	/// later rounds and the opponent's side do.
	/// </summary>
	public static void initializeWithData(List<HeroDBEntity> heroes, bool isFarQuest = false, bool isPVP = false)
	{
		List.Clear();
		foreach (HeroDBEntity hero in heroes) {
			SingleHeroFightData fightData = isFarQuest ? hero.farQuestFightData : new SingleHeroFightData(hero.heroId, 100, 0);
			List.Add(new BattleUnitData(hero, fightData, false));
		}
	}

	public static void Clear()
	{
		List.Clear();
	}
}
