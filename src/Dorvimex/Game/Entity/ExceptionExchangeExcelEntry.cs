/*
 * Describes one exchange main entry, loaded from CSV and serialized with protobuf, with its
 * buyable window, cooldown and purchase limit, keyed by mainId. The sub rows in
 * ExceptionExchangeSubExcelEntity carry the same mainId to attach their offers to this entry.
 */
using System;

using Dorvimex.Core;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Game.Entity {
	[ProtoBuf.ProtoContract]
	public class ExceptionExchangeExcelEntity : DateTimeEventDataWithID<int> {

		public override int ID {
			get {
				return mainId;
			}
		}

		[ProtoBuf.ProtoMember(10)]
		[CSVData("mainId", Translator = "StringToInt")]
		public int mainId { get; set; }

		[ProtoBuf.ProtoMember(20)]
		[CSVData("buyableTime", Translator = "StringToTimeSpan")]
		public TimeSpan buyableTime { get; set; }

		[ProtoBuf.ProtoMember(30)]
		[CSVData("cooldownTime", Translator = "StringToTimeSpan")]
		public TimeSpan cooldownTime { get; set; }

		[ProtoBuf.ProtoMember(40)]
		[CSVData("allowBuyCounts", Translator = "StringToInt")]
		public int allowBuyCounts { get; set; }
	}


	public class ExceptionExchangeExcelManager : DataWithIDManager<ExceptionExchangeExcelEntity, int> {
	}
}
