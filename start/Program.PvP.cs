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
