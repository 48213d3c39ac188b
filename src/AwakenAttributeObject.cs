/*
 * Attribute row with the same icon, name and press-and-release tooltip behaviour as
 * AttributeObject. The value it shows is the extra amount that awakening equipment adds to the
 * attribute's base value, not the stat itself.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AwakenAttributeObject : ToolTipSItem
{
	public Image imgIconBack;

	public Image imgBackground;

	public Image imgAttributeIcon;

	public Text txtAttributeName;

	public Text txtAttributeValue;

	private FightPowerExcelEntity m_attribute;

	private string heroAttrFormat = "<color=#00FF00>+{0}</color>";

	public void setData(HeroSingleAttribute singleAttr, Color bgColor, float attrValue, HeroAwakenEquipDBEntity equipData)
	{
		SetAction(DownAction, UpAction);
		imgBackground.color = bgColor;
		m_attribute = singleAttr.getData();
		txtAttributeName.text = m_attribute.getName;
		imgAttributeIcon.sprite = ImageLoader.LoadAttributeTypePic(m_attribute.pic);
		imgBackground.sprite = ImageLoader.LoadItemPic("White");
		imgIconBack.sprite = ImageLoader.LoadItemPic("icon_frame02");
		// The multiplier compounds once per equipment level, so base 100, attrValue 1.05 and
		// totalLevel 2 give 100 * 1.1025 - 100 = 10.25, which rounds to 10 and shows as "+10". A
		// totalLevel of 0 always gives 0.
		int gain = Mathf.RoundToInt(singleAttr.baseValue * (float)Math.Pow(attrValue, equipData.totalLevel) - singleAttr.baseValue);
		txtAttributeValue.text = string.Format(heroAttrFormat, gain);
	}

	public void DownAction(GameObject itemObj, int index)
	{
		RectTransform componentRt = GetComponent<RectTransform>();
		NewToolTipContent_Attribute content = NewToolTip.instance.getContent<NewToolTipContent_Attribute>();
		content.attribute = m_attribute;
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
