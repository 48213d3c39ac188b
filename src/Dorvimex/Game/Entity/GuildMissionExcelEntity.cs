/*
 * Guild mission rows read from CSV, combining unlock requirements, completion conditions and
 * rewards. Inheriting from DateTimeEventDataWithID supplies text translators, and StringToItemList
 * adds one for reward lists. checkAvalible decides whether a guild may take the mission from its
 * level and whether a prerequisite mission is finished.
 */
#region

using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;

#endregion

namespace Dorvimex.Game.Entity {
	[ProtoContract]
	public class GuildMissionExcelEntity : DateTimeEventDataWithID<int> {
		private static string s_GuildMissionNameCategory = "GuildMissionNameCategory";
		private static string s_GuildMissionDescCategory = "GuildMissionDescCategory";

		public override int ID { get { return id; } }

		[ProtoMember(10), CSVData("id", Translator = "StringToInt")]
		public int id { get; set; }

		/// <summary>
		/// Name and description come from localization tables keyed by the id, not from CSV.
		/// </summary>
		public string getName { get { return Localizer.GetLocalization(s_GuildMissionNameCategory, id.ToString(), true); } }

		public string getDescription { get { return Localizer.GetLocalization(s_GuildMissionDescCategory, id.ToString(), true); } }

		[ProtoMember(15), CSVData("requireBuildingLevel", Translator = "StringToInt")]
		public int requireBuildingLevel { get; set; }

		[ProtoMember(20), CSVData("requireLevel", Translator = "StringToInt")]
		public int requireLevel { get; set; }

		[ProtoMember(30), CSVData("requirePreviousMission", Translator = "StringToInt")]
		public int requirePreviousMission { get; set; }

		[ProtoMember(40), CSVData("isDailyMission", Translator = "StringToTFBool")]
		public bool isDailyMission { get; set; }

		[ProtoMember(50), CSVData("missionRequireType", Translator = "StringToEnumObject",
		 EnumType = typeof(GuildMissionRequireType))]
		public GuildMissionRequireType missionRequireType { get; set; }

		[ProtoMember(60), CSVData("requireParams", Translator = "StringToStringList")]
		public List<string> requireParams { get; set; }

		[ProtoMember(70), CSVData("requireCount", Translator = "StringToInt")]
		public int requireCount { get; set; }

		[ProtoMember(75), CSVData("bonusExp", Translator = "StringToInt")]
		public int bonusExp { get; set; }

		[ProtoMember(80), CSVData("bonusItemList", Translator = "StringToItemList")]
		public List<ItemDBEntity> bonusItemList { get; set; }

		[ProtoMember(90), CSVData("displayItemId", Translator = "StringToInt")]
		public int displayItemId { get; set; }

		/// <summary>
		/// Resolved through the shared item manager on every access, so it reflects whatever that
		/// manager holds at the time.
		/// </summary>
		public ItemExcelEntity displayItem { get { return DataWithIDManager<ItemExcelEntity, int>.Instance.GetDataByID(displayItemId); } }	

		public object StringToItemList(string str) {
			str = str.Replace("\n", string.Empty);
			str = str.Replace("\r", string.Empty);
			if (str == string.Empty || str == null) {
				var dummy = new List<ItemDBEntity>();
				return dummy;
			}

			var output = new List<ItemDBEntity>();
			var stringLists = (List<StringList>)StringToListOfStringList(str);
			foreach (var item in stringLists) {
				// Each inner list must be exactly an item id and a quantity. Other shapes are
				// skipped, and pairs that fail number conversion are dropped silently.
				if (item.List.Count == 2) {
					try {
						var newItem = new ItemDBEntity();
						newItem.itemId = Convert.ToInt32(item.List[0]);
						newItem.quantity = Convert.ToInt32(item.List[1]);
						output.Add(newItem);
					}
					catch (Exception) {
					}
				}
			}

			return output;
		}

		/// <summary>
		/// Requires the guild level to reach requireLevel. A requirePreviousMission of 0 means no
		/// prerequisite; otherwise that mission must be finished.
		/// </summary>
		public bool checkAvalible(GuildDBEntity guildData, GuildMissionController missionCtrler) {
			if (requireLevel <= guildData.guildLevel) {
				if (requirePreviousMission != 0) {
					if (missionCtrler.isFinished(requirePreviousMission)) {
						return true;
					}
				}
				else {
					return true;
				}
			}

			return false;
		}
	}

	public class GuildMissionExcelManager : DataWithIDManager<GuildMissionExcelEntity, int> { }
}
