/*
 * Picks a sigil category at random from the loaded table, optionally limited to a list of allowed
 * ids. Unlike the other sigil pickers, every remaining candidate has equal weight.
 */
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	public class SigilCategoryExcelManager : DataWithIDManager<SigilCategoryExcelEntity, string>
	{
		public static SigilCategoryExcelManager Instance = new SigilCategoryExcelManager();
		public SigilCategoryExcelEntity GetRandomCategory(List<string> availableCatList = null)
		{
			var checkCatList = new List<SigilCategoryExcelEntity>();
			foreach (var category in GetList)
			{
				if (availableCatList != null && !availableCatList.Contains(category.id))
				{
					continue;
				}
				checkCatList.Add(category);
			}
			// Returns null when the table is empty or when no id passes the filter.
			if (checkCatList.Count == 0)
			{
				return null;
			}
			int index = RandomGenerator.Instance.Next(0, checkCatList.Count);
			return checkCatList[index];
		}
	}
}
