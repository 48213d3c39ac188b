/*
 * Setting skill stores it and fills the icon and name from the skill's table record, and the level
 * and description from the skill itself.
 */
using Dorvimex.Game.Entity;
using UnityEngine.UI;

/// <summary>
/// A hero skill's icon, name, level and description.
/// </summary>
public class NewToolTipContent_Skill : NewToolTipContent
{
	public Image imgIcon;
	public Text txtName;
	public Text txtLevel;
	public Text txtDescription;

	private HeroSkillDBEntity m_skill;
	public HeroSkillDBEntity skill
	{
		get
		{
			return m_skill;
		}
		set
		{
			m_skill = value;
			imgIcon.sprite = ImageLoader.LoadSkillPicture(m_skill.excelData.skillIcon);
			txtName.text = m_skill.excelData.getName;
			txtLevel.text = m_skill.level.ToString();
			txtDescription.text = m_skill.getDescription();
		}
	}
}
