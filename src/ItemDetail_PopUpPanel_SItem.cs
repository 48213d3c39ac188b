/*
 * Fills one row that points to a campaign stage: the stage picture, name and chapter label. It
 * hides the time object, runs a stage check against the player data and shows the open-state text
 * only when that check succeeds.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;

public class ItemDetail_PopUpPanel_SItem : ScrollViewSingleItem 
{
	public Image Background;
	public Image QuestPicture;
	public Text QuestName;
	public GameObject time;
	public Text chapter, openState;
	
	public void SetInformation (Dorvimex.Game.Entity.CampaignStageExcelEntity stageData)
	{
		if (QuestPicture != null || this.QuestPicture != null)
		{
			if (stageData != null)
			{
				QuestPicture.sprite = ImageLoader.LoadStagePic(stageData.icon);
			}
		}
		
		if (QuestName != null || this.QuestName != null)
		{
			if (stageData != null)
			{
				QuestName.text = stageData.getName;
			}
		}
		// The content text is a format string whose placeholder gets the chapter id; with
		// chapterId 3, "3" is inserted.
		chapter.text = PanelContentExcelManager.GetContentText("ItemDetail_Chapter");
		chapter.text = string.Format(chapter.text,stageData.chapterId.ToString());
		time.SetActive(false);
		// Builds the check from the stage ID and three false flags, runs it on the player's data
		// and reads its result below.
		Dorvimex.Game.Entity.CheckCampaignStageGOP check = new Dorvimex.Game.Entity.CheckCampaignStageGOP(stageData.ID, false,false, false);
		check.execute(DataManager.Instance.GetPlayerData);
		if(check.result.IsGeneralSuccsess()){
			openState.gameObject.SetActive(true);
		}else{
			openState.gameObject.SetActive(false);
		}
	}
}
