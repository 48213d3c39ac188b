/*
 * Popup listing skills a hero has just gained. setNewSkillList clears the grid, then for each
 * given skill id builds a level-1 skill record for that hero and hands it to a freshly loaded
 * NewSkillSItem prefab. The static Instance is resolved lazily through the main UI manager.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UI_HeroGetNewSkillsPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
	public GameObject itemGrid;
	private static UI_HeroGetNewSkillsPopUp m_instance;
	
	public static UI_HeroGetNewSkillsPopUp Instance
	{
		get { 
			if(m_instance == null)
			{
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_HeroGetNewSkillsPopUp>();
			}
			return m_instance; 
		}
	}
	
	public override void Show(bool playAnimation = true)
	{
		base.Show(playAnimation);
	}
	
	public void setNewSkillList(HeroDBEntity hero, List<int> newSkillList)
	{
		MultiUIPanelBase.DestroyAllChildGameObject(itemGrid);
		// An empty id list leaves the grid cleared with no items.
		foreach(int skillId in newSkillList)
		{
			// Each item gets a new record at level 1 with the hero's id, not the hero's stored
			// skill data.
			HeroSkillDBEntity newSkill = new HeroSkillDBEntity()
			{
				heroId = hero.heroId,
				skillId = skillId,
				level = 1,
			};
			
			GameObject skill = UI_PrefabLoader.Load("NewSkillSItem", itemGrid, this.GetType());
			NewSkillSItem skillItem = skill.GetComponent<NewSkillSItem>();
			skillItem.SetInformation(newSkill);
		}
	}
	
	public void BlackBackground_OnClick()
	{
	}
}
