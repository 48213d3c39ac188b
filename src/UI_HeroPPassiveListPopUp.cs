/*
 * Popup listing the permanent passive skills of every hero the player owns with at least one star.
 * When shown, it calls RenewData, which clears the grid, sorts qualifying skills into unlocked and
 * locked groups, toggles a no-content text, and adds one list item per skill with the unlocked
 * ones first. The static Instance is registered in Awake, cleared in OnDestroy and otherwise
 * fetched from the main UI manager.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UI_HeroPPassiveListPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
	private static UI_HeroPPassiveListPopUp m_instance;
	
	public static UI_HeroPPassiveListPopUp Instance
	{
		get { 
			if(m_instance == null)
			{
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_HeroPPassiveListPopUp>();
			}
			return m_instance; 
		}
	}

	void Awake()
	{
		m_instance = this;
	}
	
	void OnDestroy()
	{
		m_instance = null;
	}

	public override void RenewData()
	{
		base.RenewData();
		setScrollViewItem();
	}

	protected override void OnShow()
	{
		base.OnShow();
		RenewData();
	}

	protected override void OnHide()
	{
		base.OnHide();
	}
	
	public void BlackBackground_OnClick()
	{
		Hide(true);
	}

	public GameObject Grid;
	public GameObject NoContentText;

	private void setScrollViewItem()
	{
		ClearGrid();

		bool showing = false;

		Dictionary<HeroSkillDBEntity,HeroDBEntity> listSkillUnlocked = new Dictionary<HeroSkillDBEntity,HeroDBEntity>();
		Dictionary<HeroSkillDBEntity,HeroDBEntity> listSkillLock = new Dictionary<HeroSkillDBEntity, HeroDBEntity>();

		foreach(HeroDBEntity heroData in DataManager.Instance.GetPlayerData.heroDictionary.Values)
		{
			// Heroes with zero or negative stars are skipped, so none of their skills appear.
			if(heroData.star <= 0)
				continue;

			foreach(HeroSkillDBEntity skill in heroData.getAllSkills(DataManager.Instance.GetPlayerData))
			{
				// A skill passes only if it is passive, has passive data and is marked permanent;
				// a null passive entry is rejected before isPermanentPassive is read.
				if(!(skill.excelData.isPassive && skill.excelData.passiveExcel != null && skill.excelData.passiveExcel.isPermanentPassive))
					continue;

				{
					// Dictionary.Add throws on a repeated key, so each skill record must be
					// distinct across all heroes.
					if(skill.excelData.isUnlock(heroData))
						listSkillUnlocked.Add(skill,heroData);
					else
						listSkillLock.Add(skill,heroData);

					showing = true;
				}
			}
		}

		// The empty-state text is visible exactly when no hero contributed a qualifying skill,
		// locked or unlocked.
		NoContentText.SetActive(!showing);

		// Unlocked skills are loaded before locked ones, so they come first in the grid.
		foreach(KeyValuePair<HeroSkillDBEntity,HeroDBEntity> k in listSkillUnlocked)
		{
			GameObject findObject = UI_PrefabLoader.Load(PrefabName.HeroPPassiveListPopUp_SItem, Grid, this.GetType());
			HeroPPassiveListPopUp_SItem script = findObject.GetComponent<HeroPPassiveListPopUp_SItem>();
			script.SetInformation(k.Value,k.Key);
		}

		foreach(KeyValuePair<HeroSkillDBEntity,HeroDBEntity> k in listSkillLock)
		{
			GameObject findObject = UI_PrefabLoader.Load(PrefabName.HeroPPassiveListPopUp_SItem, Grid, this.GetType());
			HeroPPassiveListPopUp_SItem script = findObject.GetComponent<HeroPPassiveListPopUp_SItem>();
			script.SetInformation(k.Value,k.Key);
		}
	}

	public void ClearGrid()
	{
		// If no grid is assigned, there is nothing to clear.
		if(Grid == null)
			return;
		
		MultiUIPanelBase.DestroyAllChildGameObject(Grid);
	}
}
