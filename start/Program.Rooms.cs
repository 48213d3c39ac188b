// The start program, rooms part (realtime PvP and co-op rooms): what the engine's editor sets on their
// screens' objects.
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
	static partial void layoutRooms(Component component)
	{
			// The co-op manager, the fight and its gem boards get the room's messages (chat, heroes', gems' RPCs)
		// through a view beside them.
		if ((component is CoopDelegateManager || component is BattleContorller || component is ReGemController || component is RG_Ingame_BattleToGemBridge)
			&& component.GetComponent<PhotonView>() == null)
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
		// The realtime PvP result's two players' records, an object for each of their images and texts; its
		// animation plays the score once the result is in and ends (EndStateBehavior) on "ScoreEnd".
		UI_RealPVPResultWinPopup result = component as UI_RealPVPResultWinPopup;
		if (result != null && result.myPlayerData == null)
		{
			result.myPlayerData = realPvPPlayer(result.transform, "myPlayerData");
			result.enemyPlayerData = realPvPPlayer(result.transform, "enemyPlayerData");
			result.resultAnimator.runtimeAnimatorController = new RuntimeAnimatorController();
			result.resultAnimator.runtimeAnimatorController.states.AddRange(new[]
			{
				new AnimatorState { name = "Show" },
				new AnimatorState { name = "Score", trigger = "InitDone" },
				new AnimatorState { name = "ScoreEnd", trigger = "ScoreEnd", behaviours = new[] { typeof(EndStateBehavior) } },
			});
		}
		// A realtime PvP fight's record: each side's rank (the attacker's first) and hero slots.
		PVPRecordDetail_SItem record = component as PVPRecordDetail_SItem;
		if (record != null && record.GetComponentsInChildren<RealPVPRank>(true).Length == 0)
		{
			foreach (PVPRecordDetail_SItem_OneSide side in new[] { record.rank_attackSide, record.rank_defenderSide })
			{
				build(side.transform, typeof(RealPVPRank), new Dictionary<Type, Component>());
				fillSlots(side.heroObjects, side.transform, GameDefinitions.Instance.HEROES_PER_TEAM);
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

	static RealPVPPlayerData realPvPPlayer(Transform parent, string name)
	{
		var player = new RealPVPPlayerData();
		foreach (System.Reflection.FieldInfo field in typeof(RealPVPPlayerData).GetFields().Where(f => typeof(Component).IsAssignableFrom(f.FieldType)))
		{
			GameObject obj = new GameObject(name + "." + field.Name);
			obj.transform.SetParent(parent);
			field.SetValue(player, obj.AddComponent(field.FieldType));
		}
		return player;
	}
}
