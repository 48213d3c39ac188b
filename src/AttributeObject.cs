/*
 * Shows one attribute row (icon, name, formatted value) and, as a ToolTipSItem, opens an attribute
 * tooltip on press and closes all tooltips on release. The three setters fill the same visuals but
 * format the value differently: hero stats as base plus bonus plus guild-building bonus, sigil
 * bonuses as a percentage, and item attributes as a flat or hero-relative bonus. Each setter
 * registers DownAction and UpAction and stores the FightPowerExcelEntity that DownAction later
 * gives to the tooltip, so a setter must run before the row is pressed.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AttributeObject : ToolTipSItem
{
	public Image imgIconBack;

	public Image imgBackground;

	public Image imgAttributeIcon;

	public Text txtAttributeName;

	public Text txtAttributeValue;

	private FightPowerExcelEntity m_attribute;

	/// <summary>
	/// Base value, a green bonus, then a blue guild-building part that is left empty when that
	/// bonus is zero or less.
	/// </summary>
	private string heroAttrFormat = "{0} <color=#00FF00>+{1}</color> <color=#0099FF>{2}</color>";

	private string itemAttrFormat = "<color=#00FF00>+{0}</color>";

	private string sigilAttrFormat = "<color=#00FF00>+{0}%</color>";

	public void setData(HeroSingleAttribute singleAttr, Color bgColor)
	{
		SetAction(DownAction, UpAction);
		imgBackground.color = bgColor;
		m_attribute = singleAttr.getData();
		txtAttributeName.text = m_attribute.getName;
		imgAttributeIcon.sprite = ImageLoader.LoadAttributeTypePic(m_attribute.pic);
		imgBackground.sprite = ImageLoader.LoadItemPic("White");
		imgIconBack.sprite = ImageLoader.LoadItemPic("icon_frame02");
		// Values are rounded to the nearest integer for display, so a base of 119.6 shows as 120.
		int baseValue = Mathf.RoundToInt(singleAttr.baseValue);
		int addValue = Mathf.RoundToInt(singleAttr.addValue);
		int guildBuildingValue = Mathf.RoundToInt(singleAttr.valueFromGuildBuilding);
		// For example base 120, add 30 and guild 0 give "120 +30" with an empty blue part, while
		// guild 15 appends a blue "+15".
		txtAttributeValue.text = string.Format(heroAttrFormat, baseValue.ToString(), addValue.ToString(), (guildBuildingValue <= 0) ? string.Empty : ("+" + guildBuildingValue.ToString()));
	}

	public void setSigilAttributeData(HeroSingleAttribute singleAttr, Color bgColor)
	{
		SetAction(DownAction, UpAction);
		imgBackground.color = bgColor;
		m_attribute = singleAttr.getData();
		txtAttributeName.text = m_attribute.getName;
		imgAttributeIcon.sprite = ImageLoader.LoadAttributeTypePic(m_attribute.pic);
		imgBackground.sprite = ImageLoader.LoadItemPic("White");
		imgIconBack.sprite = ImageLoader.LoadItemPic("icon_frame02");
		float sigilValue = 0f;
		// Base* types show the flat sigil value, the plain Atk to Life types show the multiplier
		// value, and every other type falls back to valueFromSigil.
		sigilValue = ((singleAttr.attributeType == AttributeType.BaseAtk || singleAttr.attributeType == AttributeType.BaseDef || singleAttr.attributeType == AttributeType.BaseAgi || singleAttr.attributeType == AttributeType.BaseDex || singleAttr.attributeType == AttributeType.BaseRes || singleAttr.attributeType == AttributeType.BaseLife) ? singleAttr.baseValueFromSigil : ((singleAttr.attributeType == AttributeType.Atk || singleAttr.attributeType == AttributeType.Def || singleAttr.attributeType == AttributeType.Agi || singleAttr.attributeType == AttributeType.Dex || singleAttr.attributeType == AttributeType.Res || singleAttr.attributeType == AttributeType.Life) ? singleAttr.multiValueFromSigil : singleAttr.valueFromSigil));
		// The sigil value is a fraction shown as a percent with one decimal, so 0.125 becomes
		// "+12.5%".
		txtAttributeValue.text = string.Format(sigilAttrFormat, (sigilValue * 100f).ToString("F1"));
	}

	public void setData(ItemAttribute singleAttr, Color bgColor, HeroDBEntity hero = null)
	{
		SetAction(DownAction, UpAction);
		imgBackground.color = bgColor;
		m_attribute = singleAttr.getData();
		txtAttributeName.text = m_attribute.getName;
		imgAttributeIcon.sprite = ImageLoader.LoadAttributeTypePic(m_attribute.pic);
		imgBackground.sprite = ImageLoader.LoadItemPic("White");
		imgIconBack.sprite = ImageLoader.LoadItemPic("icon_frame02");
		// Without a hero, or when the hero has no such attribute, the item's raw baseValue is
		// shown.
		int attributeValue = singleAttr.baseValue;
		if (hero != null && hero.getHeroAttributes(false, null, false).attributes.ContainsKey(singleAttr.attributeType))
		{
			// With a hero, baseValue is read as a percent of the hero's total, so baseValue 110
			// with a total of 200 gives (1.10 - 1) * 200 = 20, shown as "+20".
			attributeValue = Mathf.RoundToInt((attributeValue * 0.01f - 1f) * hero.getHeroAttributes(false, null, false).attributes[singleAttr.attributeType].totalValue);
		}
		txtAttributeValue.text = string.Format(itemAttrFormat, attributeValue.ToString());
	}

	public void DownAction(GameObject itemObj, int index)
	{
		RectTransform componentRt = GetComponent<RectTransform>();
		NewToolTipContent_Attribute content = NewToolTip.instance.getContent<NewToolTipContent_Attribute>();
		content.attribute = m_attribute;
		// The tooltip is anchored to this row's rect, with Left and then CenterOfScreen given as
		// the placements.
		NewToolTip.instance.Show(componentRt, content, new List<ToolTipSide>
		{
			ToolTipSide.Left,
			ToolTipSide.CenterOfScreen
		});
	}

	public void UpAction(GameObject itemObj, int index)
	{
		NewToolTip.instance.closeAll();
	}
}
