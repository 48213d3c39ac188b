/*
 * Building level rows keyed by level, each holding the cumulative experience needed to reach that
 * level. The manager maps a total experience value to its level and the progress toward the next
 * one.
 */
#region

using System;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using ProtoBuf;

#endregion

namespace Dorvimex.Game.Entity {
	[ProtoContract]
	public class GuildBuildingLevelExcelEntity : DataWithID<int> {
		public override int ID { get { return level; } }

		[ProtoMember(10), CSVData("level", Translator = "StringToInt")]
		public int level { get; set; }

		[ProtoMember(20), CSVData("totalExp", Translator = "StringToInt")]
		public int totalExp { get; set; }

		[ProtoMember(30), CSVData("attributeBonus", Translator = "StringToInt")]
		public int attributeBonus { get; set; }

		[ProtoMember(40), CSVData("picPostfix")]
		public string picPostfix { get; set; }

		public override string ToString() {
			return string.Format("level:{0}, exp:{1}, attributeBonus:{2}", level,
			 totalExp, attributeBonus);
		}
	}

	public class GuildBuildingLevelExcelManager
	 : DataWithIDManager<GuildBuildingLevelExcelEntity, int> {
		public static GuildBuildingLevelExcelManager Instance =
		 new GuildBuildingLevelExcelManager();

		public int getMaximumBuildingExp() {
			return Instance.GetList.Last().totalExp;
		}

		/// <summary>
		/// The binary search requires GetList to be ordered by ascending totalExp. A miss returns
		/// the complement of the insertion index, so ~level - 1 picks the highest level already
		/// reached. Example: thresholds 0, 100, 250 and totalExp 180 give index 1, currentExp 80
		/// and nextLevelExp 150.
		/// </summary>
		public GuildBuildingLevelExpData getLevelDataFromExp(int totalExp) {
			var list1 = GetList.Select(x => x.totalExp).ToList();
			var level = list1.BinarySearch(totalExp);
			if (level < 0) {
				level = ~level - 1;
			}

			var output = new GuildBuildingLevelExpData();
			output.totalExp = totalExp;
			// Below the first threshold the index stays -1 and only totalExp is filled in; at the
			// last level, -1 marks both progress fields.
			if (level >= 0) {
				output.level = GetList[level].level;
				if (level < GetList.Count - 1) {
					output.hasNextLevel = true;
					output.currentExp = totalExp - GetList[level].totalExp;
					output.nextLevelExp = GetList[level + 1].totalExp - GetList[level].totalExp;
					output.buildingLevelData = GetList[level];
				}
				else {
					output.hasNextLevel = false;
					output.currentExp = -1;
					output.nextLevelExp = -1;
					output.buildingLevelData = GetList[Instance.GetList.Count - 1];
				}
			}

			return output;
		}
	}
}
