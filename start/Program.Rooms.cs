// The start program, rooms part (realtime PvP and co-op rooms): what the engine's editor sets on their
// screens' objects.
using System;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
	static partial void layoutRooms(Component component)
	{
		// The co-op manager gets the room's messages (its chat RPC) through a view beside it.
		if (component is CoopDelegateManager && component.GetComponent<PhotonView>() == null)
		{
			component.gameObject.AddComponent<PhotonView>();
		}
		// The realtime PvP team's hero slots, one per hero of a team.
		UI_RealPvPPanel realPvP = component as UI_RealPvPPanel;
		if (realPvP != null)
		{
			for (int i = realPvP.uiHeroes.Count; i < GameDefinitions.Instance.HEROES_PER_TEAM; i++)
			{
				realPvP.uiHeroes.Add((TeamArrangePanel_SItem)build(realPvP.transform, typeof(TeamArrangePanel_SItem), new Dictionary<Type, Component>()));
			}
		}
		// The co-op room's player names, one per player a room holds (UI_CoopRoomCreatePopup's MaxPlayers).
		UI_CoopRoomPanel coopRoom = component as UI_CoopRoomPanel;
		if (coopRoom != null)
		{
			for (int i = coopRoom.txtPlayerNames.Count; i < 3; i++)
			{
				GameObject name = new GameObject("txtPlayerName" + i);
				name.transform.SetParent(coopRoom.transform);
				coopRoom.txtPlayerNames.Add(name.AddComponent<Text>());
			}
		}
	}
}
