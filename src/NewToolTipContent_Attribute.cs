/*
 * Setting attribute stores the record and writes its name and description into the tooltip texts
 * at once; the getter only returns it.
 */
using Dorvimex.Game.Entity;
using UnityEngine.UI;

/// <summary>
/// An attribute's name and description.
/// </summary>
public class NewToolTipContent_Attribute : NewToolTipContent
{
	public Text txtName;
	public Text txtDescription;

	private FightPowerExcelEntity m_attribute;
	public FightPowerExcelEntity attribute
	{
		get
		{
			return m_attribute;
		}
		set
		{
			m_attribute = value;
			txtName.text = m_attribute.getName;
			txtDescription.text = m_attribute.getDesc;
		}
	}
}
