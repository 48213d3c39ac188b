/*
 * Shows a skill's icon and name, and on click hands the stored skill to the description pop-up and
 * opens it.
 */
using UnityEngine;
using Dorvimex.Game.Entity;
using UnityEngine.UI;

public class NewSkillSItem : ScrollViewSingleItem 
{
	public Image Picture;
	public Text Name;

	HeroSkillDBEntity skillData;

	public void SetInformation(HeroSkillDBEntity skillData)
	{
		this.skillData = skillData;
		Picture.sprite = ImageLoader.LoadSkillPicture(skillData.excelData.skillIcon);
		Name.text = skillData.excelData.getName;
	}
	
	public void ClickToDescription()
	{
		// The skill is set before Show, so the pop-up holds this row's skill when it opens.
		UI_HeroSkillDescriptionPopUp.Instance.setSkill(skillData);
		UI_HeroSkillDescriptionPopUp.Instance.Show(true);
	}


}
