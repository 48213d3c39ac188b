using System.Collections.Generic;
using Dorvimex.Game.Entity;

/// <summary>
/// Writes an item's attribute lines, e.g. "ATK +12", with each enchant point adding the
/// attribute's increase value.
/// </summary>
public class ItemDisplayTextManager
{
	private static ItemDisplayTextManager m_instance;
	public static ItemDisplayTextManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new ItemDisplayTextManager();
			}
			return m_instance;
		}
	}

	public List<string> getDisplayStringList(ItemExcelEntity item, int enchantPoint)
	{
		List<string> list = new List<string>();
		foreach (ItemAttribute attribute in item.itemAttributesList)
		{
			FightPowerExcelEntity data = attribute.getData();
			string name = data != null ? data.getName : attribute.attributeType.ToString();
			list.Add(string.Format("{0} +{1}", name, attribute.baseValue + attribute.increaseValue * enchantPoint));
		}
		return list;
	}

	public string getDislayString(ItemExcelEntity item, int enchantPoint)
	{
		return combineDisplayStringList(getDisplayStringList(item, enchantPoint));
	}

	/// <summary>
	/// One line each; no list gives an empty text.
	/// </summary>
	public string combineDisplayStringList(List<string> displayStringList)
	{
		if (displayStringList == null)
		{
			return string.Empty;
		}
		return string.Join("\n", displayStringList.ToArray());
	}
}
