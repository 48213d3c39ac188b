/*
 * Popup that shows one skill's icon, name and description. setSkill fills those fields from the
 * record's table data and getDescription, so the record must carry table data. A background tap
 * closes the panel.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class UI_HeroSkillDescriptionPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
	public Image Picture;
	public Text Name;
	public Text Level;
	public Text SkillDescription;
	
	private static UI_HeroSkillDescriptionPopUp m_instance;
	
	public static UI_HeroSkillDescriptionPopUp Instance
	{
		get { 
			if(m_instance == null)
			{
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_HeroSkillDescriptionPopUp>();
			}
			return m_instance; 
		}
	}

	public override void Show(bool playAnimation = true)
	{
		base.Show(playAnimation);
	}
	
	public void setSkill(HeroSkillDBEntity skillData)
	{
		Picture.sprite = ImageLoader.LoadSkillPicture(skillData.excelData.skillIcon);
		Name.text = skillData.excelData.getName;
		SkillDescription.text = skillData.getDescription();
	}
	
	public void BlackBackground_OnClick()
	{
		Hide(true);
	}
}
