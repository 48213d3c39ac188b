/*
 * Fills one awaken-tier card for a hero and runs its buttons. setData picks one of four layouts,
 * from the tier's unlock requirements and from how far hero.awakenTier has reached. It builds
 * attribute, material or condition rows from prefabs and sets condition, which decides what a
 * later click sends. A successful request animates the material rows, shows an equip effect after
 * 0.4 seconds, and endAnimation half a second later reloads the hero from player data and
 * rebuilds. hero, tier and condition are the state these steps share, so setData must run before
 * any click or refresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class HeroTierObject : MonoBehaviour
{
	public Text title;
	public Image equipImage;
	public Text equipLevel;
	public Image skillImage;
	public Text skillTitle;
	public Text skillContent;
	public Text buttonText;
	public Text lockText;
	public GameObject attributeGrid;
	public GameObject materialGrid;
	public GameObject detailPanel;
	public GameObject conditionPanel;
	public GameObject lockPic;
	public GameObject lockPanel;
	public GameObject functionButton;
	public GameObject AwakenButton;
	public GameObject awakenEquipAnimation;
	public GameObject levelUpEquipAnimation;
	/// <summary>
	/// The attribute rows alternate between these two colors, and the first row uses oddColor.
	/// </summary>
	public Color oddColor = Color.white;
	public Color evenColor = Color.cyan;

	HeroDBEntity hero;
	int tier;

	/// <summary>
	/// Rows made for the current tier. Each list goes through ListTool.resetList before it is
	/// rebuilt, and the success handlers animate the rows in materialObjectList.
	/// </summary>
	List<GameObject> attributeObjectList = new List<GameObject>();
	List<GameObject> materialObjectList = new List<GameObject>();
	List<GameObject> conditionObjectList = new List<GameObject>();

	/// <summary>
	/// Set by setData or refreshUnlock to the action the buttons perform. onClickFunctionButton and
	/// endAnimation branch on it.
	/// </summary>
	ButtonCondition condition;
	/// <summary>
	/// True when any unlock requirement of this tier is marked NotYet. setData clears it before
	/// checking.
	/// </summary>
	bool notReadyYet;

	/// <summary>
	/// The awaken row is looked up by the key heroId_tier, so hero 1005 at tier 2 reads "1005_2".
	/// The branches cover four cases: a tier not opened, a reached tier (awakenTier at or above
	/// tier), the next tier to unlock (awakenTier one below tier), and any tier further up.
	/// </summary>
	public void setData(HeroDBEntity hero, int tier)
	{
		// Both effect objects are hidden here, so each rebuild starts without a visible effect.
		awakenEquipAnimation.SetActive(false);
		levelUpEquipAnimation.SetActive(false);

		notReadyYet = false;
		this.hero = hero;
		this.tier = tier;
		HeroAwakenExcelEntity awakenEntity = HeroAwakenExcelManager.Instance.GetDataByID(hero.heroId.ToString() + "_" + tier.ToString());
		int changeSkillId = 0;
		// Default button state. Each layout below then hides or swaps these buttons.
		functionButton.SetActive(true);
		AwakenButton.SetActive(false);
		// The title gets "+rank" appended when the hero has awaken data for this tier; rank 3
		// gives "Name+3".
		title.text = awakenEntity.getName;
		if (hero.awakenDic.ContainsKey(tier))
		{
			title.text += "+" + hero.awakenDic[tier].rank.ToString();
		}
		equipImage.sprite = ImageLoader.LoadHeroAwakenEquip(hero.heroId, tier);
		// Starts with the normal material. The locked layouts swap in the grey-scale one.
		equipImage.material = ImageLoader.LoadMaterial(MaterialName.GreyScaleMat_Normal);
		// A single NotYet requirement is enough to treat the whole tier as not opened.
		for (int a = 0; a < awakenEntity.tierUnlock.Count; a++)
		{
			if (awakenEntity.tierUnlock[a].condition == AwakenCondition.NotYet)
			{
				notReadyYet = true;
			}
		}


		if (notReadyYet)
		{
			lockPanel.SetActive(true);
			lockText.text = PanelContentExcelManager.GetContentText("Awaken_NotOpenYet");

			detailPanel.SetActive(false);
			conditionPanel.SetActive(false);
			lockPic.SetActive(false);

			functionButton.SetActive(false);
			equipImage.material = ImageLoader.LoadMaterial(MaterialName.GreyScaleMat_GreyScale);
		}
		else if (hero.awakenTier - tier >= 0)
		{
			// Reached tier, for example awakenTier 3 while showing tier 2. awakenDic[tier] is read
			// here without a ContainsKey check, so a reached tier must have an entry.
			detailPanel.SetActive(true);
			conditionPanel.SetActive(false);
			lockPic.SetActive(false);
			lockPanel.SetActive(false);
			equipLevel.text = "Lv." + hero.awakenDic[tier].Level.ToString();
			ListTool.resetList(attributeObjectList);
			bool isOdd = true;
			// Each row pairs the hero's current total for that attribute with the bonus value this
			// tier adds.
			foreach (KeyValuePair<AttributeType, float> diffAttribute in awakenEntity.awakenAttribute)
			{
				HeroTotalAttribute totalAttribute = hero.getHeroAttributes();
				HeroSingleAttribute singleAttribute = totalAttribute.attributes[diffAttribute.Key];
				GameObject attributeObj = UI_PrefabLoader.Load(PrefabName.AwakenAttributeObject, attributeGrid, GetType());
				Color color = isOdd ? oddColor : evenColor;
				attributeObj.GetComponent<AwakenAttributeObject>().setData(singleAttribute, color, diffAttribute.Value, hero.awakenDic[tier]);
				attributeObjectList.Add(attributeObj);
				isOdd = !isOdd;
			}

			// At max rank the material rows are only cleared, so no cost is shown.
			if (hero.awakenDic[tier].rank == GameDefinitions.Instance.MAX_AWAKEN_RANK)
			{
				ListTool.resetList(materialObjectList);
			}
			else
			{
				ListTool.resetList(materialObjectList);
				List<ItemDBEntity> materialList = null;
				// At max level the next step is a rank-up, so rank-up materials are listed.
				// Otherwise the list holds level-up materials for the current rank and level.
				if (hero.awakenDic[tier].Level == GameDefinitions.Instance.MAX_AWAKEN_LEVEL)
				{
					materialList = HeroAwakenExcelManager.Instance.getRankUpMaterialList(hero.heroId, tier, hero.awakenDic[tier].rank, hero.awakenDic[tier].Level);
				}
				else
				{
					materialList = HeroAwakenExcelManager.Instance.getLevelUpMaterialList(hero.heroId, tier, hero.awakenDic[tier].rank, hero.awakenDic[tier].Level);
				}
				for (int a = 0; a < materialList.Count; a++)
				{
					GameObject itemObj = UI_PrefabLoader.Load(PrefabName.AwakenItemObject, materialGrid, GetType());
					itemObj.GetComponent<AwakenMaterialObject>().setItem(materialList[a]);
					materialObjectList.Add(itemObj);
				}
			}

			// These checks run in the same order as above. Max rank gives None, so a click does
			// nothing. Max level gives RankUp, and anything else gives LevelUp.
			if (hero.awakenDic[tier].rank == GameDefinitions.Instance.MAX_AWAKEN_RANK)
			{
				buttonText.text = PanelContentExcelManager.GetContentText("HeroAwaken_FullText");
				condition = ButtonCondition.None;
			}
			else if (hero.awakenDic[tier].Level == GameDefinitions.Instance.MAX_AWAKEN_LEVEL)
			{
				buttonText.text = PanelContentExcelManager.GetContentText("HeroAwaken_RankUpText");
				condition = ButtonCondition.RankUp;
			}
			else
			{
				buttonText.text = PanelContentExcelManager.GetContentText("HeroAwaken_LevelUpText");
				condition = ButtonCondition.LevelUp;
			}
		}
		else if (hero.awakenTier - tier == -1)
		{
			// Next tier to unlock, for example awakenTier 2 while showing tier 3. This builds one
			// row per unlock description, plus an optional item-cost row.
			detailPanel.SetActive(false);
			conditionPanel.SetActive(true);
			lockPic.SetActive(true);
			lockPanel.SetActive(false);
			ListTool.resetList(conditionObjectList);
			List<string> descriptions = awakenEntity.getTierUnlockDescription(DataManager.Instance.GetPlayerData);
			List<bool> isMeets = awakenEntity.checkSingleUnlock(hero, DataManager.Instance.GetPlayerData);
			for (int a = 0; a < descriptions.Count; a++)
			{
				GameObject conditionObj = UI_PrefabLoader.Load(PrefabName.AwakenConditionObject, conditionPanel, GetType());
				// isMeets may be shorter than descriptions. A row with no matching flag is shown
				// as not met.
				if (a < isMeets.Count)
				{
					conditionObj.GetComponent<AwakenConditionObject>().setData(PanelContentExcelManager.GetContentText("UI_HeroAwakenPanel_AwakenCondition"), descriptions[a], isMeets[a]);
				}
				else
				{
					conditionObj.GetComponent<AwakenConditionObject>().setData(PanelContentExcelManager.GetContentText("UI_HeroAwakenPanel_AwakenCondition"), descriptions[a], false);
				}
				conditionObjectList.Add(conditionObj);
			}

			// With no tierItem, the cost counts as met.
			bool isCostMeets = true;
			if (awakenEntity.tierItem != null)
			{
				GameObject conditionObj = UI_PrefabLoader.Load(PrefabName.AwakenConditionObject, conditionPanel, GetType());
				string conditionStr = PanelContentExcelManager.GetContentText("UI_HeroAwakenPanel_AwakenCondition");
				string descirption = ItemExcelManager.Instance.GetDataByID(awakenEntity.tierItem.itemId).getName + " x " + awakenEntity.tierItem.quantity;
				// The delete operation is only checked with checkDeletable and is not executed
				// here. A Success code marks the cost row as met.
				DeleteItemGOP deleteItemGop = new DeleteItemGOP(awakenEntity.tierItem.itemId, awakenEntity.tierItem.quantity, true);
				GameOPResultCode code = deleteItemGop.checkDeletable(DataManager.Instance.GetPlayerData);
				isCostMeets = (code == GameOPResultCode.Success) ? true : false;
				conditionObj.GetComponent<AwakenConditionObject>().setData(conditionStr, descirption, isCostMeets);
				conditionObjectList.Add(conditionObj);
			}

			bool isUnlockMeets = awakenEntity.checkUnlock(hero, DataManager.Instance.GetPlayerData);
			// When both the requirements and the cost are met, the separate awaken button replaces
			// the function button and condition becomes Unlock. Otherwise condition becomes
			// ShowModel and both buttons stay hidden.
			if (isUnlockMeets == true && isCostMeets == true)
			{
				buttonText.text = PanelContentExcelManager.GetContentText("HeroAwaken_UnlockText");
				condition = ButtonCondition.Unlock;
				functionButton.SetActive(false);
				AwakenButton.SetActive(true);
			}
			else
			{
				buttonText.text = PanelContentExcelManager.GetContentText("HeroAwaken_ShowModelText");
				condition = ButtonCondition.ShowModel;
				functionButton.SetActive(false);
			}
		}
		else
		{
			// A tier two or more above awakenTier stays locked, with grey-scale equip art.
			detailPanel.SetActive(false);
			conditionPanel.SetActive(false);
			lockPic.SetActive(false);
			lockPanel.SetActive(true);
			functionButton.SetActive(false);
			equipImage.material = ImageLoader.LoadMaterial(MaterialName.GreyScaleMat_GreyScale);
			lockText.text = PanelContentExcelManager.GetContentText("Awaken_NotReachYet");
		}


		//skill
		List<int> oldSkillList = HeroAwakenExcelManager.Instance.GetDataByID(hero.heroId.ToString() + "_" + (tier - 1).ToString()).newSkillList;
		// The skill shown is the entry that differs from the previous tier's list, compared
		// position by position. If several entries differ, the last one wins; if none differ,
		// changeSkillId stays 0. Tier 1 compares against the tier 0 row.
		for (int a = 0; a < oldSkillList.Count; a++)
		{
			if (awakenEntity.newSkillList[a] != oldSkillList[a])
			{
				changeSkillId = awakenEntity.newSkillList[a];

			}
		}
		HeroSkillExcelEntity skillEntity = HeroSkillExcelManager.Instance.GetDataByID(changeSkillId);
		skillImage.sprite = ImageLoader.LoadSkillPicture(skillEntity.skillIcon);
		skillTitle.text = skillEntity.getName;
		// The description uses the hero's learned level of the skill, or level 1 when skillDict
		// has no entry for it.
		if (hero.skillDict.ContainsKey(skillEntity.id))
		{
			skillContent.text = skillEntity.getDescriptionWithLevel(hero.skillDict[skillEntity.id].level);
		}
		else
		{
			skillContent.text = skillEntity.getDescriptionWithLevel(1);
		}

	}
	/// <summary>
	/// Redraws from the stored hero and tier, but only the not-opened and next-to-unlock layouts.
	/// In any other state the card keeps its content, except that the awaken button is hidden.
	/// </summary>
	public void refreshUnlock()
	{
		HeroAwakenExcelEntity awakenEntity = HeroAwakenExcelManager.Instance.GetDataByID(hero.heroId.ToString() + "_" + tier.ToString());
		for (int a = 0; a < awakenEntity.tierUnlock.Count; a++)
		{
			if (awakenEntity.tierUnlock[a].condition == AwakenCondition.NotYet)
			{
				notReadyYet = true;
			}
		}
		AwakenButton.SetActive(false);
		if (notReadyYet)
		{
			lockPanel.SetActive(true);
			lockText.text = PanelContentExcelManager.GetContentText("Awaken_NotOpenYet");

			detailPanel.SetActive(false);
			conditionPanel.SetActive(false);
			lockPic.SetActive(false);

			functionButton.SetActive(false);
			equipImage.material = ImageLoader.LoadMaterial(MaterialName.GreyScaleMat_GreyScale);
		}

		else if (hero.awakenTier - tier == -1)
		{
			detailPanel.SetActive(false);
			conditionPanel.SetActive(true);
			lockPic.SetActive(true);
			lockPanel.SetActive(false);
			ListTool.resetList(conditionObjectList);
			List<string> descriptions = awakenEntity.getTierUnlockDescription(DataManager.Instance.GetPlayerData);
			List<bool> isMeets = awakenEntity.checkSingleUnlock(hero, DataManager.Instance.GetPlayerData);
			for (int a = 0; a < descriptions.Count; a++)
			{
				GameObject conditionObj = UI_PrefabLoader.Load(PrefabName.AwakenConditionObject, conditionPanel, GetType());
				if (a < isMeets.Count)
				{
					conditionObj.GetComponent<AwakenConditionObject>().setData(PanelContentExcelManager.GetContentText("UI_HeroAwakenPanel_AwakenCondition"), descriptions[a], isMeets[a]);
				}
				else
				{
					conditionObj.GetComponent<AwakenConditionObject>().setData(PanelContentExcelManager.GetContentText("UI_HeroAwakenPanel_AwakenCondition"), descriptions[a], false);
				}
				conditionObjectList.Add(conditionObj);
			}

			bool isCostMeets = true;
			if (awakenEntity.tierItem != null)
			{
				GameObject conditionObj = UI_PrefabLoader.Load(PrefabName.AwakenConditionObject, conditionPanel, GetType());
				string conditionStr = PanelContentExcelManager.GetContentText("UI_HeroAwakenPanel_AwakenCondition");
				string descirption = ItemExcelManager.Instance.GetDataByID(awakenEntity.tierItem.itemId).getName + " x " + awakenEntity.tierItem.quantity;
				DeleteItemGOP deleteItemGop = new DeleteItemGOP(awakenEntity.tierItem.itemId, awakenEntity.tierItem.quantity, true);
				GameOPResultCode code = deleteItemGop.checkDeletable(DataManager.Instance.GetPlayerData);
				isCostMeets = (code == GameOPResultCode.Success) ? true : false;
				conditionObj.GetComponent<AwakenConditionObject>().setData(conditionStr, descirption, isCostMeets);
				conditionObjectList.Add(conditionObj);
			}

			bool isUnlockMeets = awakenEntity.checkUnlock(hero, DataManager.Instance.GetPlayerData);
			if (isUnlockMeets == true && isCostMeets == true)
			{
				buttonText.text = PanelContentExcelManager.GetContentText("HeroAwaken_UnlockText");
				condition = ButtonCondition.Unlock;
				functionButton.SetActive(false);
				AwakenButton.SetActive(true);
			}
			else
			{
				buttonText.text = PanelContentExcelManager.GetContentText("HeroAwaken_ShowModelText");
				condition = ButtonCondition.ShowModel;
				functionButton.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Unlock, LevelUp and RankUp each send a request with their own success callback. ShowModel
	/// toggles the panel's preview tier and rebuilds the model. None does nothing.
	/// </summary>
	public void onClickFunctionButton()
	{
		if (condition == ButtonCondition.Unlock)
		{
			HeroAwaken_ClientRequest req = new HeroAwaken_ClientRequest(hero.heroId);
			req.DoGOp_SendRequest(successAwaken);
		}
		else if (condition == ButtonCondition.ShowModel)
		{
			// The first click on the tier 3 card previews tier 3. A second click on the same card
			// sets the preview back to the hero's awakenTier.
			if (UI_HeroAwakenPanel.Instance.showTier != tier)
			{
				UI_HeroAwakenPanel.Instance.showTier = tier;
			}
			else
			{
				UI_HeroAwakenPanel.Instance.showTier = hero.awakenTier;
			}
			UI_HeroAwakenPanel.Instance.renewHeroModel();
		}
		else if (condition == ButtonCondition.LevelUp)
		{
			AwakenLevelUp_ClientRequest req = new AwakenLevelUp_ClientRequest(hero.heroId, tier);
			req.DoGOp_SendRequest(successLevelUp);
		}
		else if (condition == ButtonCondition.RankUp)
		{
			AwakenRankUp_ClientRequest req = new AwakenRankUp_ClientRequest(hero.heroId, tier);
			req.DoGOp_SendRequest(successRankUp);
		}
	}
	/// <summary>
	/// Acts only when condition is Unlock, which is the state in which setData shows this button.
	/// </summary>
	public void onClickAwakenButton()
	{
		if (condition == ButtonCondition.Unlock)
		{
			HeroAwaken_ClientRequest req = new HeroAwaken_ClientRequest(hero.heroId);
			req.DoGOp_SendRequest(successAwaken);
		}
	}
	/// <summary>
	/// Each success handler animates every material row and then starts its equip effect. A rank-up
	/// reuses the level-up effect.
	/// </summary>
	public void successAwaken()
	{
		for (int a = 0; a < materialObjectList.Count; a++)
		{
			materialObjectList[a].GetComponent<AwakenMaterialObject>().playAnimation();
		}
		StartCoroutine(playAwakenEquipAnimation());
	}
	public void successLevelUp()
	{
		for (int a = 0; a < materialObjectList.Count; a++)
		{
			materialObjectList[a].GetComponent<AwakenMaterialObject>().playAnimation();
		}
		StartCoroutine(playLevelUpEquipAnimation());
	}
	public void successRankUp()
	{
		for (int a = 0; a < materialObjectList.Count; a++)
		{
			materialObjectList[a].GetComponent<AwakenMaterialObject>().playAnimation();
		}
		StartCoroutine(playLevelUpEquipAnimation());
	}

	/// <summary>
	/// Waits 0.4 seconds so the material animations play first, then shows the effect and queues
	/// endAnimation.
	/// </summary>
	public IEnumerator playAwakenEquipAnimation()
	{
		yield return new WaitForSeconds(0.4f);
		awakenEquipAnimation.SetActive(true);
		StartCoroutine(endAnimation());
	}
	public IEnumerator playLevelUpEquipAnimation()
	{
		yield return new WaitForSeconds(0.4f);
		levelUpEquipAnimation.SetActive(true);
		StartCoroutine(endAnimation());
	}

	/// <summary>
	/// Half a second after the effect starts, hero is replaced with the fresh entry from player
	/// data so the card shows the values after the request. After an unlock the whole panel is
	/// rebuilt through refreshHero; otherwise only this card is rebuilt. The fight power is
	/// refreshed either way.
	/// </summary>
	public IEnumerator endAnimation()
	{
		yield return new WaitForSeconds(0.5f);
		hero = DataManager.Instance.GetPlayerData.heroDictionary[hero.heroId];

		if (condition == ButtonCondition.Unlock)
		{
			UI_HeroAwakenPanel.Instance.refreshHero(hero);
		}
		else
		{
			setData(hero, tier);
		}
		UI_HeroAwakenPanel.Instance.onRefreshUnlock();
		UI_HeroAwakenPanel.Instance.refreshFightPower();
	}
}
