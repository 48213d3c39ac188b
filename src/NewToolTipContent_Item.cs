/*
 * Setting item stores it and fills the name, quantity and description texts at once; the getter
 * only returns the stored item.
 */
using Dorvimex.Game.Entity;
using UnityEngine.UI;

/// <summary>
/// An item's name, quantity and attribute lines.
/// </summary>
public class NewToolTipContent_Item : NewToolTipContent
{
	public Text txtName;
	public Text txtQuantity;
	public Text txtDescription;

	private ItemDBEntity m_item;
	public ItemDBEntity item
	{
		get
		{
			return m_item;
		}
		set
		{
			m_item = value;
			// Without a table record, the item id is shown as the name; for example, id 5012 shows
			// as "5012".
			txtName.text = m_item.excelData != null ? m_item.excelData.getName : m_item.itemId.ToString();
			txtQuantity.text = m_item.quantity.ToString();
			txtDescription.text = m_item.getDisplayString;
		}
	}
}
