using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One stage of a campaign chapter: its name or, in the star view, the stars earned on it; the
/// status image is greyed while the stage cannot be played. A click opens the stage's information.
/// </summary>
public class NewCampaignStageBlock : MonoBehaviour
{
	public Text txtStageName;
	public Image statusImage;
	/// <summary>
	/// One slot per star the stage can give.
	/// </summary>
	public Image[] imgSlot;
	public GameObject starArea;

	public CampaignChapterExcelEntity chapter;
	public CampaignStageExcelEntity stage;

	public void setData(CampaignChapterExcelEntity chapter, CampaignStageExcelEntity stage)
	{
		this.chapter = chapter;
		this.stage = stage;
		PlayerData playerData = DataManager.Instance.GetPlayerData;

		txtStageName.text = stage.getName;
		StarDBEntity starData = playerData.starContainer.getData(stage, playerData);
		int star = starData != null ? starData.star : 0;
		for (int i = 0; i < imgSlot.Length; i++)
		{
			imgSlot[i].gameObject.SetActive(i < star);
		}

		GameOPResultCode result = new CheckCampaignStageGOP(stage.ID, false, false, false).execute(playerData);
		statusImage.material = ImageLoader.LoadMaterial(result.IsGeneralSuccsess() ? MaterialName.GreyScaleMat_Normal : MaterialName.GreyScaleMat_GreyScale);
	}

	public void UpdateShowType(NewCampaignChapter.ShowType showType)
	{
		starArea.SetActive(showType == NewCampaignChapter.ShowType.Star);
		txtStageName.gameObject.SetActive(showType == NewCampaignChapter.ShowType.Normal);
	}

	public void onClick()
	{
		UI_MainUIManager.Instance.switchPanels(PanelName.StageInformation, true, stage: stage);
	}
}
