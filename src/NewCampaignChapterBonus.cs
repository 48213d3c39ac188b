using System;
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The chapter's star bar: the stars earned against all the chapter's stages can give, filled
/// again with an animation when a fight adds stars.
/// </summary>
public class NewCampaignChapterBonus : MonoBehaviour
{
	public Image imgFill;
	public Text txtStar;
	public GameObject starShineEffect;
	public float fillTime = 0.5f;

	private CampaignChapterExcelEntity m_chapter;

	public void setData(CampaignChapterExcelEntity chapter)
	{
		m_chapter = chapter;
		PlayerData playerData = DataManager.Instance.GetPlayerData;
		int star = 0;
		foreach (StarDBEntity starData in playerData.starContainer.getChapterTable(chapter.episodeId, chapter.chapterId, playerData).Values)
		{
			star += starData.star;
		}
		int totalStar = 0;
		foreach (CampaignStageExcelEntity stage in CampaignStageExcelManager.Instance.getStagesInOneChapter(chapter.ID).Values)
		{
			if (stage.campaignReplayAbleType != CampaignReplayAbleType.CannotReplay)
			{
				totalStar += GameDefinitions.Instance.MAXIMUM_STAR_OF_CAMPAIGN_STAGE;
			}
		}
		setFill(star, totalStar);
	}

	/// <summary>
	/// Claims the chapter's star milestones the stars reach; their items show in a pop-up, a claim
	/// that gives nothing shows the rule's reason.
	/// </summary>
	public void onClick_ObtainBonus()
	{
		new ObtainChapterBonusInOneChapter_ClientRequest(m_chapter.ID, response =>
		{
			if (response.resultCode.IsGeneralSuccsess())
			{
				UI_ConfirmOnlyPopUp.Instance.Show("Campaign_ChapterBonusTitle", response.itemList);
			}
			else
			{
				TextAlertSystem.Instance.Show(response.resultCode, 1.5f);
			}
			setData(m_chapter);
		}).DoGOP_SendRequest();
	}

	public void starShine()
	{
		starShineEffect.SetActive(false);
		starShineEffect.SetActive(true);
	}

	/// <summary>
	/// Fills from the stars before the fight to star over fillTime, then calls back with isShow.
	/// </summary>
	public void setFillAmountWithAnimation(int star, int addStar, int totalStar, Action<bool> onFinish, bool isShow)
	{
		StartCoroutine(fill(star - addStar, star, totalStar, onFinish, isShow));
	}

	private IEnumerator fill(int fromStar, int toStar, int totalStar, Action<bool> onFinish, bool isShow)
	{
		for (float time = 0f; time < fillTime; time += Time.deltaTime)
		{
			setFill(Mathf.Lerp(fromStar, toStar, time / fillTime), totalStar);
			yield return null;
		}
		setFill(toStar, totalStar);
		if (onFinish != null)
		{
			onFinish(isShow);
		}
	}

	private void setFill(float star, int totalStar)
	{
		imgFill.fillAmount = totalStar > 0 ? star / totalStar : 0f;
		txtStar.text = Mathf.RoundToInt(star) + "/" + totalStar;
	}
}
