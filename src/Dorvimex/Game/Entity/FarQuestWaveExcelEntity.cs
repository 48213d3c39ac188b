/*
 * Loads far quest wave rows from CSV, each with a display type, a display count and a list of
 * StageWaveEntry values. FarQuestStageExcelEntity resolves its wave ids against this table and
 * copies these fields into stage waves.
 */
using System.Collections.Generic;

using Dorvimex.Core;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Game.Entity {
	[ProtoBuf.ProtoContract]
	public class FarQuestWaveExcelEntity : DataWithID<int> {
		public override int ID {
			get {
				return id;
			}
		}

		[CSVData("id", Translator = "StringToInt")]
		[ProtoBuf.ProtoMember(10)]
		public int id { get; set; }

		[CSVData("displayWaveType", Translator = "StringToEnumObject", EnumType = typeof(DisplayWaveType))]
		[ProtoBuf.ProtoMember(20)]
		public DisplayWaveType displayWaveType { get; set; }

		[CSVData("displayWaveCount", Translator = "StringToInt")]
		[ProtoBuf.ProtoMember(30)]
		public int displayWaveCount { get; set; }

		[CSVData("stageWaveData", Translator = "StringToStageWaveList")]
		[ProtoBuf.ProtoMember(40)]
		public List<StageWaveEntry> stageWaveData { get; set; }

		public object StringToStageWaveList(string str) {
			var entitys = new List<StageWaveEntry>();
			// Each inner string list of the cell becomes one StageWaveEntry, kept in order.
			var stringList = (List<StringList>)StringToListOfStringList(str);
			foreach (var info in stringList) {
				var stageWaveEntry = new StageWaveEntry(info);
				entitys.Add(stageWaveEntry);
			}
			return entitys;
		}

	}

	public class FarQuestWaveExcelManager : DataWithIDManager<FarQuestWaveExcelEntity, int> {
	}
}
