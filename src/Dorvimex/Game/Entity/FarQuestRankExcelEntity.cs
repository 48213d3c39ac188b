/*
 * Holds far quest rank rows, each with a base monster level and a campaign stage that unlocks it,
 * and works out which rank a player holds. A rank's level is its 1-based position in the manager's
 * list, so GetRankLevelByRankID and GetRankIDbyRankLevel map back and forth over that order.
 */
using System.Collections.Generic;
using System.Linq;

using Dorvimex.Core;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity {
	[ProtoBuf.ProtoContract]
	public class FarQuestRankExcelEntity : DataWithID<string> {
		private static string s_RankNameCategory = "FarQuestRankNameCategory";

		public override string ID {
			get {
				return rankId;
			}
		}

		[CSVData("rankId")]
		[ProtoBuf.ProtoMember(10)]
		public string rankId { get; set; }

		public string getRankName {
			get {
				return Localizer.GetLocalization(FarQuestRankExcelEntity.s_RankNameCategory, this.rankId);
			}
		}

		[CSVData("levelBase", Translator = "StringToInt")]
		[ProtoBuf.ProtoMember(20)]
		public int levelBase { get; set; }

		[CSVData("unlockStageId")]
		[ProtoBuf.ProtoMember(30)]
		public string unlockStageId { get; set; }

		public CampaignStageExcelEntity unlockStage {
			get {
				return CampaignStageExcelManager.Instance.GetDataByID(this.unlockStageId);
			}
		}

	}

	public class FarQuestRankExcelManager : DataWithIDManager<FarQuestRankExcelEntity, string> {

		new public static FarQuestRankExcelManager Instance = new FarQuestRankExcelManager();

		public override FarQuestRankExcelEntity GetDataByID(string id) {
			FarQuestRankExcelEntity queryResult = base.GetDataByID(id);
			if (queryResult == null) {
				// An unknown id falls back to the first row instead of null, so
				// getMonsterDisplayList can read levelBase without a null check.
				queryResult = this.m_list.First();
			}
			return queryResult;
		}

		public FarQuestRankExcelEntity GetDataByPlayerData(PlayerData playerData) {
			FarQuestRankExcelEntity queryResult = null;
			// The result is the last qualifying row in list order. A row with no unlock stage
			// always qualifies.
			foreach (var excel in this.m_list) {
				if (excel.unlockStage == null) {
					queryResult = excel;
				} else if (playerData.checkStageProgress(excel.unlockStage) == StageProgressState.cleared) {
					queryResult = excel;
				}
			}
			if(queryResult == null) {
				queryResult = this.m_list.First();
			}
			return queryResult;
		}

		public int GetRankLevelByRankID(string id) {
			var rankExcel = new List<FarQuestRankExcelEntity>();
			rankExcel = GetList;
			for (var i = 0; i < rankExcel.Count; i++) {
				if (rankExcel[i].rankId == id) {
					// Levels are 1-based, so the first row is level 1 and 0 means the id was not
					// found.
					return i + 1;
				}
			}
			return 0;
		}

		public string GetRankIDbyRankLevel(int id) {
			var rankExcel = new List<FarQuestRankExcelEntity>();
			rankExcel = GetList;
			// Level 1 reads index 0, the reverse of GetRankLevelByRankID.
			return rankExcel[id - 1].rankId;
		}
	}
}
