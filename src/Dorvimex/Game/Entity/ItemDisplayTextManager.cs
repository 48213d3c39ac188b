using System;
using System.Collections.Generic;

namespace Dorvimex.Game.Entity
{
	/// <summary>
	/// The lines that describe an item: its text (ItemDisplayTextCategory), then one per attribute that
	/// has a fight-power row (the stats), named by that row, and its value at the given enchant level.
	/// </summary>
	public class ItemDisplayTextManager
	{
		public static ItemDisplayTextManager Instance = new ItemDisplayTextManager();

		/// <summary>
		/// The item's own text first, where it has one; each attribute's value grows by its increaseValue
		/// per enchant point, a point below 0 (the empty equipment slot's -1) counting as none.
		/// </summary>
		public List<string> getDisplayStringList(ItemExcelEntity item, int enchantPoint)
		{
			var lines = new List<string>();
			if (item.getBaseDisplayText != string.Empty)
			{
				lines.Add(item.getBaseDisplayText);
			}
			foreach (var attribute in item.itemAttributesList)
			{
				var data = attribute.getData();
				if (data != null)
				{
					lines.Add(data.getName + " +" + (attribute.baseValue + attribute.increaseValue * Math.Max(enchantPoint, 0)));
				}
			}
			return lines;
		}

		public string getDislayString(ItemExcelEntity item, int enchantPoint)
		{
			return combineDisplayStringList(getDisplayStringList(item, enchantPoint));
		}

		/// <summary>
		/// The lines one under another; empty for none.
		/// </summary>
		public string combineDisplayStringList(List<string> lines)
		{
			return lines == null ? string.Empty : string.Join("\n", lines.ToArray());
		}
	}
}
