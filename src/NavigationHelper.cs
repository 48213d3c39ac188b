/*
 * Turns a navigation type and its text parameter into a move to a screen, pop-up or web page, and
 * turns a mission's require type into one of those navigation types. navigate makes the move and
 * reports whether anything happened. The mission methods share getMissionNavigationType, so a
 * mission shows a go button exactly when navigateByMission has a place to send it. Every panel
 * target goes through switchTo.
 */
using System;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;

/// <summary>
/// Takes the player to what a button, announcement or mission points at.
/// </summary>
public static class NavigationHelper
{
	/// <summary>
	/// Goes to the target of the navigation; false when there is nothing to go to, so the caller
	/// stays where it is.
	/// </summary>
	public static bool navigate(NavigationType type, string param)
	{
		// Types with no case here, such as None, fall past the switch and return false.
		switch (type)
		{
			case NavigationType.XOperation:
				UI_XOP_Popup.Instance.Show(XOP_PopupType.Gift);
				return true;
			case NavigationType.Campaign:
				return switchTo(PanelName.CampaignEpisode_Normal);
			case NavigationType.GoldOrExp:
				return switchTo(PanelName.GoldAndExp);
			case NavigationType.Weekday:
				return switchTo(PanelName.MaterialAndEquipment);
			case NavigationType.ExtraStage:
				return switchTo(PanelName.ExtraStage);
			case NavigationType.Arena:
				return switchTo(PanelName.PVP);
			case NavigationType.FarQuest:
				return switchTo(PanelName.FarQuest);
			case NavigationType.Gacha:
				return switchTo(PanelName.Gacha);
			case NavigationType.HeroPage:
				return switchTo(PanelName.HeroList);
			case NavigationType.ItemPage:
				return switchTo(PanelName.ItemList);
			case NavigationType.Guild:
				return switchTo(PanelName.Guild);
			// param is the address to open; an empty one goes nowhere.
			case NavigationType.HyperLink:
				if (string.IsNullOrEmpty(param))
				{
					return false;
				}
				Application.OpenURL(param);
				return true;
			// param names a pop-up instance held by UI_MainUIManager; an unknown name returns
			// false and nothing opens.
			case NavigationType.PopUpLink:
				MultiUIPanelBase popUp = UI_MainUIManager.Instance.tryGetInstance(param);
				if (popUp == null)
				{
					return false;
				}
				popUp.Show();
				return true;
			case NavigationType.PanelLink:
				// param must spell a PanelName member, matched case-sensitively: "Gacha" goes to
				// the gacha panel, while "gacha" returns false.
				PanelName panel;
				if (Enum.TryParse(param, out panel) == false)
				{
					return false;
				}
				return switchTo(panel);
			case NavigationType.WeightedGiftActPopUp:
				// The default page is set before Show, so the pop-up opens on the weighted gift
				// that param names.
				UI_XOP_Popup.Instance.setDefaultShow(XOP_DefaultShowType.WeightedGift, param);
				UI_XOP_Popup.Instance.Show(XOP_PopupType.Gift);
				return true;
		}
		return false;
	}

	public static void navigateByMission(MissionRecordDBEntity record)
	{
		// Every mission target is a panel case, and panel cases read no param, so an empty one is
		// enough; a None type simply returns false.
		navigate(getMissionNavigationType(record), string.Empty);
	}

	/// <summary>
	/// A mission whose count grows in a place the player can be taken to shows a go button.
	/// </summary>
	public static DailyAndAchievement_SItem.ProgressPanelType getMissionProgressType(MissionRecordDBEntity record)
	{
		if (getMissionNavigationType(record) == NavigationType.None)
		{
			return DailyAndAchievement_SItem.ProgressPanelType.ProgressOnly;
		}
		return DailyAndAchievement_SItem.ProgressPanelType.ProgressWithGoButton;
	}

	private static NavigationType getMissionNavigationType(MissionRecordDBEntity record)
	{
		// A missing record or table row counts as having no target, so that mission's row shows
		// progress only.
		if (record == null || record.excelData == null)
		{
			return NavigationType.None;
		}
		switch (record.excelData.missionRequireType)
		{
			case MissionRequireType.NormalCount:
			case MissionRequireType.EliteCount:
			case MissionRequireType.NormalClearCount:
			case MissionRequireType.EliteClearCount:
			case MissionRequireType.StageClear:
			case MissionRequireType.SpecificCampaignVictoryCount:
				return NavigationType.Campaign;
			case MissionRequireType.GoldOrExpCount:
				return NavigationType.GoldOrExp;
			case MissionRequireType.WeekdayCount:
				return NavigationType.Weekday;
			case MissionRequireType.ArenaFightCount:
				return NavigationType.Arena;
			case MissionRequireType.FarQuestCount:
				return NavigationType.FarQuest;
			case MissionRequireType.GachaCount:
				return NavigationType.Gacha;
			case MissionRequireType.IncreaseSkill:
			case MissionRequireType.HeroLevelUpCount:
			case MissionRequireType.HeroRankUpCount:
			case MissionRequireType.HeroEquipItemCount:
				return NavigationType.HeroPage;
			case MissionRequireType.EnchantEquip:
				return NavigationType.ItemPage;
			case MissionRequireType.GuildMercenary:
				return NavigationType.Guild;
		}
		// Any require type not listed above maps to None.
		return NavigationType.None;
	}

	private static bool switchTo(PanelName panel)
	{
		// switchTo returns true whatever switchPanels does, so panel cases never report failure.
		UI_MainUIManager.Instance.switchPanels(panel, true);
		return true;
	}
}
