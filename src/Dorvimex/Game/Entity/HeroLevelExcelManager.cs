/*
 * Converts a hero's total experience into level data through one shared Instance, using the table
 * of level rows.
 */
using System;
using Dorvimex.Core.Data;
using System.Linq;
using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Game.Entity
{
	public class HeroLevelExcelManager : DataWithIDManager<HeroLevelExcelEntity, int>
	{
		public static HeroLevelExcelManager Instance = new HeroLevelExcelManager ();


		#region public functions
		public int getMaximumExp()
		{
			return GetList.LastOrDefault().totalExp;
		}

		/// <summary>
		/// BinarySearch requires GetList in ascending totalExp. A miss returns the complement of
		/// the insertion point, so ~index - 1 picks the highest level not above totalExp. With
		/// thresholds 0, 100 and 250, an input of 180 gives index 1, currentExp 80 and nextLevelExp
		/// 150. An input of 300 lands on the last row with hasNextLevel false. An input below the
		/// first threshold gives -1 and leaves level and heroLevelData unset.
		/// </summary>
		public HeroLevelExpData getLevelDataFromExp(int totalExp)
		{
			var levelDatas = GetList;
			var expArray = levelDatas.Select(x => x.totalExp).ToList();
			int matchLevelIndex = expArray.BinarySearch(totalExp);

			if (matchLevelIndex < 0) {
				matchLevelIndex = ~matchLevelIndex - 1;
			}

			HeroLevelExpData data = new HeroLevelExpData();
			data.totalExp = totalExp;

			if (matchLevelIndex >= 0) {
				data.level = GetList[matchLevelIndex].level;

				if (matchLevelIndex < GetList.Count - 1) {
					data.hasNextLevel = true;
					data.currentExp = totalExp - GetList[matchLevelIndex].totalExp;
					data.nextLevelExp = GetList[matchLevelIndex + 1].totalExp - GetList[matchLevelIndex].totalExp;
				} else {
					data.hasNextLevel = false;
					data.currentExp = -1;
					data.nextLevelExp = -1;
				}

				data.heroLevelData = GetList[matchLevelIndex];
			}
			return data;
		}
		#endregion
	}
}
