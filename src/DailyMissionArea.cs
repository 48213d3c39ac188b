/*
 * Shows the daily-mission summary in one of three states, chosen by renew from the player's first
 * mission record table. The area reads not active when the final daily bonus record is absent,
 * counts down to the next refresh event when that record is finished, and shows a progress bar
 * otherwise. Only the finished state sets countdownEvent, and Update redraws the countdown text
 * every frame while it is set. onClick opens the daily bonus page only if the subsystem is
 * available.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Core.DataStructures;
using System;

public class DailyMissionArea : MonoBehaviour
{
	public Text txtContent;
	public GameObject areaBar;
	public Image imgBarValue;
	public Text txtBarValue;
	public Image imgBG;

	public Sprite sprNotFull;
	public Sprite sprFull;
	public Sprite sprAllFinish;

	/// <summary>
	/// Holds the refresh event whose time Update counts down to; renew sets it to null in every
	/// state except finished, which stops the countdown text from being updated.
	/// </summary>
	public DorvimexTuple<DateTime,string> countdownEvent = null;
	public Text txtTimeCountdown;

	public void renew()
	{
		if(DataManager.Instance.GetPlayerData.missionController.recordTable[0].ContainsKey(GameDefinitions.Instance.FINAL_DAILY_BONUS_NORMAL_ID))
		{
			MissionRecordDBEntity record = DataManager.Instance.GetPlayerData.missionController.recordTable[0][GameDefinitions.Instance.FINAL_DAILY_BONUS_NORMAL_ID];
			if(record.isFinished)
			{
				txtContent.text = PanelContentExcelManager.GetContentText("Main_DailyMission_Finished");
				areaBar.SetActive(false);
				txtTimeCountdown.gameObject.SetActive(true);
				imgBG.sprite = sprAllFinish;

				DateTime currTime = DataManager.Instance.GetPlayerData.synchronizedNowTime;
				countdownEvent = null;
				// Finds the first refresh event from the synchronized current time onward, with no
				// upper bound.
				GameDefinitions.Instance.PLAYER_FUNCTION_REFRESH_RULE.getFirstEvent(currTime, DateTime.MaxValue, out countdownEvent);
			}
			else
			{
				txtContent.text = PanelContentExcelManager.GetContentText("Main_DailyMission_Normal");
				DorvimexTuple<int,int> progressData = record.getCurrentProgress(DataManager.Instance.GetPlayerData);
				setBarValue(progressData.item1, progressData.item2);
				areaBar.SetActive(true);
				txtTimeCountdown.gameObject.SetActive(false);
				// A full bar, with progress at or above its target, gets its own background.
				if(progressData.item1 >= progressData.item2)
				{
					imgBG.sprite = sprFull;
				}
				else
				{
					imgBG.sprite = sprNotFull;
				}
				countdownEvent = null;
			}
		}
		else
		{
			txtContent.text = PanelContentExcelManager.GetContentText("Main_DailyMission_NotActive");
			areaBar.SetActive(false);
			txtTimeCountdown.gameObject.SetActive(false);
			imgBG.sprite = sprAllFinish;
			countdownEvent = null;
		}
	}

	public void setBarValue(int current, int max)
	{
		// A zero or negative target is treated as 1, so 3 against 0 fills the bar completely and
		// reads "3 / 1"; 3 against 5 fills 0.6 and reads "3 / 5".
		if(max <= 0)
		{
			max = 1;
		}
		float percent = (float)current / (float)max;
		imgBarValue.fillAmount = Mathf.Clamp01(percent);
		txtBarValue.text = current + " / " + max;
	}

	public void onClick()
	{
		SubSystemType type = SubSystemType.DailyMissionPage;
		LevelConstraintExcelEntity constraint = LevelConstraintExcelManager.Instance.GetDataByID (type.ToString ());
		if (!(DataManager.Instance.GetPlayerData.isSubSystemAvalible (type))) {
			string subSystemName = constraint != null ? constraint.getName : string.Empty;
			// Without a constraint entry, the alert shows an empty name and level 0.
			int levelRequire = constraint != null ? constraint.levelRequire : 0;
			TextAlertSystem.Instance.Show (GameOPResultCode.SubSystem_PlayerLevelIsNotEnough, 1.5f, new string[]{ subSystemName, levelRequire.ToString () });
		} else {
			UI_MainPagePanel.Instance.OnClickDailyBonus();
		}
	}

	public void Update()
	{
		if(countdownEvent != null)
		{
			DateTime now = DataManager.Instance.GetPlayerData.synchronizedNowTime;
			TimeSpan timeLeft = countdownEvent.item1.Subtract(now);
			string txt = string.Format(PanelContentExcelManager.GetContentText("DailyButton_TimeCountdown"), TimeStringConvertor.TimeSpanToFormat_HH_mm_ss(timeLeft));
			txtTimeCountdown.text = txt;
		}
	}
}
