/*
 * Describes far quest stages and turns them into battle data: a stage lists wave ids, resolved
 * through FarQuestWaveExcelManager, and the monster ids shown before battle. getMonsterDisplayList
 * sets the display monsters to the player's rank level plus an adjustment.
 * getStageWaveExcelEntityList copies each far quest wave into a StageWaveExcelEntity at a given
 * base level.
 */
using System.Collections.Generic;

using Dorvimex.Core;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity {
	[ProtoBuf.ProtoContract]
	public class FarQuestStageExcelEntity : DataWithID<int> {
		private static string s_nameCategory = "FarQuestStageNameCategory";

		public override int ID {
			get {
				return id;
			}
		}

		[CSVData("id", Translator = "StringToInt")]
		[ProtoBuf.ProtoMember(10)]
		public int id { get; set; }

		public string getName {
			get {
				return Localizer.GetLocalization(FarQuestStageExcelEntity.s_nameCategory, this.id.ToString());
			}
		}

		[CSVData("stagePic")]
		[ProtoBuf.ProtoMember(15)]
		public string stagePic { get; set; }

		[CSVData("stageWaveIdList", Translator = "StringToIntList")]
		[ProtoBuf.ProtoMember(20)]
		public List<int> stageWaveIdList { get; set; }

		[CSVData("displayMonsterList", Translator = "StringToIntList")]
		[ProtoBuf.ProtoMember(30)]
		public List<int> displayMonsterList { get; set; }

		public List<FarQuestWaveExcelEntity> waveExcelEntityList {
			get {
				var res = new List<FarQuestWaveExcelEntity>();
				// Wave ids with no row are skipped, so the list can be shorter than
				// stageWaveIdList, and it is rebuilt on each access.
				foreach (int waveId in this.stageWaveIdList) {
					var excel = FarQuestWaveExcelManager.Instance.GetDataByID(waveId);
					if (excel != null) {
						res.Add(excel);
					}
				}
				return res;
			}
		}

		public List<MonsterExcelEntity> getMonsterDisplayList(PlayerData playerData, int levelAdjust) {
			var res = new List<MonsterExcelEntity>();
			var excel = FarQuestRankExcelManager.Instance.GetDataByID(playerData.playerDBEntity.farQuestRankId);
			// The level is floored at 1: levelBase 10 with levelAdjust -12 gives -2, which becomes
			// 1.
			int monsterLevel = excel.levelBase + levelAdjust;
			if (monsterLevel < 1) {
				monsterLevel = 1;
			}
			foreach (var monsterId in this.displayMonsterList) {
				var entity = MonsterExcelManager.Instance.GetDataByID(monsterId);
				if (entity != null) {
					entity.level = monsterLevel;
					res.Add(entity);
				}
			}
			return res;
		}

		public List<StageWaveExcelEntity> getStageWaveExcelEntityList(int monsterLevel) {
			var res = new List<StageWaveExcelEntity>();
			foreach (var farWave in this.waveExcelEntityList) {
				// A new StageWaveExcelEntity is made for each wave, but stageWaveData is assigned
				// rather than copied, so both objects hold the same list.
				var stageWave = new StageWaveExcelEntity {
					id = farWave.id,
					displayWaveType = farWave.displayWaveType,
					displayWaveCount = farWave.displayWaveCount,
					stageWaveData = farWave.stageWaveData
				};
				stageWave.SetBaseLevel(monsterLevel);
				res.Add(stageWave);
			}
			return res;
		}

	}

	public class FarQuestStageExcelManager : DataWithIDManager<FarQuestStageExcelEntity, int> {

	}
}
