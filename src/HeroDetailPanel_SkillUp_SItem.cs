using System;
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One skill of a hero in the skill panel: icon, name, level and the gold the next level costs;
/// the level-up button hands the row's index and object to the panel's action, and is hidden while
/// the skill is locked or at its highest level.
/// </summary>
public class HeroDetailPanel_SkillUp_SItem : ToolTipSItem
{
	public Image skillIcon;
	public Image skillBack;
	public Text txtName;
	public Text txtLevel;
	public Text txtGold;
	public GameObject btnSkillUp;

	private Action<int, GameObject> m_skillUpAction;

	public void SetInformation(HeroDBEntity hero, HeroSkillDBEntity skill, Action<int, GameObject> skillUpAction)
	{
		m_skillUpAction = skillUpAction;
		skillIcon.sprite = ImageLoader.LoadSkillPicture(skill.excelData.skillIcon);
		txtName.text = skill.excelData.getName;
		txtLevel.text = skill.level.ToString();
		txtGold.text = skill.getGoldValue().ToString();
		btnSkillUp.SetActive(skill.excelData.isUnlock(hero) && skill.isMaxLevel(hero) == false);
	}

	public void OnClick_SkillUp()
	{
		if (m_skillUpAction != null)
		{
			m_skillUpAction(m_Index, gameObject);
		}
	}
}
