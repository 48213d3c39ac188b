// The start program's part for the arena, summit arena, rankings, raid boss, far quest and guild
// screens: the slots and list items their editor would hold, counted from the code's constants and tables.
using System;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using UnityEngine;

public static partial class Program
{
	static partial void layoutPvP(Component component)
	{
		UI_PvPPanel pvp = component as UI_PvPPanel;
		if (pvp != null)
		{
			fillSlots(pvp.uiOpponents, pvp.transform, GameDefinitions.Instance.ARENA_OPPONENT_POWER_BONUS_POINT.Count);
			fillSlots(pvp.uiHeroes, pvp.transform, GameDefinitions.Instance.HEROES_PER_TEAM);
		}
		UI_SummitPVPPanel summit = component as UI_SummitPVPPanel;
		if (summit != null)
		{
			// Three teams of the nine heroes; as many opponents as the arena's.
			fillSlots(summit.heroTeamList, summit.transform, 3);
			fillSlots(summit.uiOpponents, summit.transform, GameDefinitions.Instance.ARENA_OPPONENT_POWER_BONUS_POINT.Count);
		}
		NewToolTip_SummitPVPHeroTeam summitTeam = component as NewToolTip_SummitPVPHeroTeam;
		if (summitTeam != null)
		{
			fillSlots(summitTeam.heroObjects, summitTeam.transform, GameDefinitions.Instance.HEROES_PER_TEAM);
		}
	}

	/// <summary>Fills the list with count items of its own, each under the parent.</summary>
	static void fillSlots<T>(List<T> slots, Transform parent, int count) where T : Component
	{
		while (slots.Count < count)
		{
			slots.Add((T)build(parent, typeof(T), new Dictionary<Type, Component>()));
		}
	}
}
