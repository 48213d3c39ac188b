using Dorvimex.Game.Entity;
using UnityEngine;

/// <summary>
/// The campaign's next milestone for the player: the next normal stage that gives completion
/// items, how many stages away it is and the first of its items.
/// </summary>
public class ChapterMission
{
	public class ChapterMissionData
	{
		/// <summary>
		/// Empty when no milestone is left.
		/// </summary>
		public string content = string.Empty;
		public Sprite bonusBigPic;
	}

	public ChapterMissionData getChapterMissionData()
	{
		ChapterMissionData data = new ChapterMissionData();
		PlayerData playerData = DataManager.Instance.GetPlayerData;
		CampaignStageExcelManager stageManager = CampaignStageExcelManager.Instance;

		// The player's progress is the mission number of the furthest normal stage cleared.
		int nowIndex = 0;
		foreach (CampaignStageExcelEntity stage in stageManager.GetList)
		{
			if (stage.episodeId == "Normal" && stage.isExtra == false && playerData.campaignQuotaContainer.checkStagePassed(stage.ID, playerData))
			{
				nowIndex = Mathf.Max(nowIndex, stageManager.getMissionIndexById(stage.ID));
			}
		}

		int nextIndex = stageManager.getNextMissionInexByNowIndex(nowIndex);
		if (nextIndex == 0)
		{
			return data;
		}
		ItemDBEntity firstItem = stageManager.getMissionByIndex(nextIndex).stageCompleteItems[0];
		data.content = string.Format(PanelContentExcelManager.GetContentText("UI_FateRoadPopUp_Content"), nextIndex - nowIndex, firstItem.excelData.getName);
		data.bonusBigPic = ImageLoader.LoadItemBigPicture(firstItem.excelData.itemPic);
		return data;
	}
}
