using System.Collections.Generic;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity
{
	/// <summary>
	/// The lines that describe an item: its text (ItemDisplayTextCategory), then one per attribute, its
	/// name (localized in AttributeTypeCategory) and its value at the given enchant level.
	/// </summary>
	public class ItemDisplayTextManager
	{
		public static ItemDisplayTextManager Instance = new ItemDisplayTextManager();

		private static string s_AttributeTypeCategory = "AttributeTypeCategory";

		/// <summary>
		/// The item's own text first, where it has one; each attribute's value grows by its increaseValue
		/// per enchant point.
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
				int value = attribute.baseValue + attribute.increaseValue * enchantPoint;
				lines.Add(Localizer.GetLocalization(s_AttributeTypeCategory, attribute.attributeType.ToString(), false) + " +" + value);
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
