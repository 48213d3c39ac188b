// The start program's part for the arena, summit arena, rankings, raid boss, far quest and guild
// screens: the slots and list items their editor would hold, counted from the code's constants and tables.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Dorvimex.Game.Entity;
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
		IngameUIController ingameUI = component as IngameUIController;
		if (ingameUI != null && ingameUI.m_wave != null && ingameUI.m_wave.transform.parent == ingameUI.transform)
		{
			// The wave counter sits in its own area, which the arena's fight hides.
			GameObject waveArea = new GameObject("WaveArea");
			waveArea.AddComponent<RectTransform>();
			waveArea.transform.SetParent(ingameUI.transform);
			ingameUI.m_wave.transform.SetParent(waveArea.transform);
		}
		if (component is BattleContorller)
		{
			// The arena's fight casts the opponents' skills by itself.
			build(component.transform, typeof(PVPAutoSkillController), new Dictionary<Type, Component>());
		}
		UI_SummitPVPPanel summit = component as UI_SummitPVPPanel;
		if (summit != null)
		{
			// Three teams of the nine heroes; as many opponents as the arena's.
			fillSlots(summit.heroTeamList, summit.transform, 3);
			fillSlots(summit.uiOpponents, summit.transform, GameDefinitions.Instance.ARENA_OPPONENT_POWER_BONUS_POINT.Count);
		}
		UI_SummitPVPResultWinPopup summitResult = component as UI_SummitPVPResultWinPopup;
		if (summitResult != null)
		{
			// The win's row for each of the three rounds, with the round team's three heroes.
			fillSlots(summitResult.teamItems, summitResult.transform, 3);
		}
		UI_SummitPvPResultTeamItem summitRound = component as UI_SummitPvPResultTeamItem;
		if (summitRound != null)
		{
			fillSlots(summitRound.heroObject, summitRound.transform, 3);
		}
		// A record's round: each mode's sides inside its box, the round's index inside its title, and each
		// summit side's hero slots.
		PVPRecordDetail_SItem round = component as PVPRecordDetail_SItem;
		if (round != null)
		{
			round.normal_attackSide.transform.SetParent(round.normalPVPBox.transform);
			round.normal_defenderSide.transform.SetParent(round.normalPVPBox.transform);
			round.rank_attackSide.transform.SetParent(round.rankPVPBox.transform);
			round.rank_defenderSide.transform.SetParent(round.rankPVPBox.transform);
			round.txtFightIndex.transform.SetParent(round.title.transform);
			fillSlots(round.normal_attackSide.heroObjects, round.normal_attackSide.transform, GameDefinitions.Instance.HEROES_PER_TEAM);
			fillSlots(round.normal_defenderSide.heroObjects, round.normal_defenderSide.transform, GameDefinitions.Instance.HEROES_PER_TEAM);
		}
		UI_AnalysisPopUp analysis = component as UI_AnalysisPopUp;
		if (analysis != null)
		{
			// A slot of each row (a team's hero) of its kind for each list; the bars' background has its width.
			foreach (FieldInfo field in typeof(UI_AnalysisPopUp).GetFields().Where(f => f.FieldType.IsArray))
			{
				Type kind = field.FieldType.GetElementType();
				Array slots = Array.CreateInstance(kind, GameDefinitions.Instance.HEROES_PER_TEAM);
				for (int i = 0; i < slots.Length; i++)
				{
					GameObject slot = child(analysis.gameObject, field.Name + i).gameObject;
					slots.SetValue(kind == typeof(GameObject) ? (object)slot : slot.AddComponent(kind), i);
				}
				field.SetValue(analysis, slots);
			}
			analysis.progressBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 20);
		}
		UI_NewFarQuestPanel farQuest = component as UI_NewFarQuestPanel;
		if (farQuest != null)
		{
			// An enemy and a chest for each wave count of the level table; the reset container fades in.
			for (int i = farQuest.enemyParent.childCount; i < FarQuestLevelExcelManager.Instance.GetList.Count; i++)
			{
				build(farQuest.enemyParent, typeof(FarQuestEnemyItem), new Dictionary<Type, Component>());
				build(farQuest.boxParent, typeof(FarQuestBoxItem), new Dictionary<Type, Component>());
			}
			GameObject container = (GameObject)typeof(UI_NewFarQuestPanel).GetField("container", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(farQuest);
			container.AddComponent<CanvasGroup>();
			container.AddComponent<Animator>();
		}
		FarQuestRankBtn rankButton = component as FarQuestRankBtn;
		if (rankButton != null)
		{
			// The backgrounds of a swept, an open and a locked rank (blank art); the button.
			typeof(FarQuestRankBtn).GetField("bgImage", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(rankButton, new[] { new Sprite(), new Sprite(), new Sprite() });
			rankButton.gameObject.AddComponent<UnityEngine.UI.Button>();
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
