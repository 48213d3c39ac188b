/*
 * Guild building rows read from CSV columns and serialized with protobuf, keyed by id and held by
 * GuildBuildingExcelManager. The display name is looked up in localization under the id rather
 * than stored.
 */
#region

using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using ProtoBuf;

#endregion

namespace Dorvimex.Game.Entity {
	[ProtoContract]
	public class GuildBuildingExcelEntity : DataWithID<int> {
		[ProtoMember(10), CSVData("id", Translator = "StringToInt")]
		public int id { get; set; }

		public string name { get { return Dorvimex.SevenSouls.Utilities.Localization.Localizer.GetLocalization(s_name, id.ToString(), true); } }

		[ProtoMember(30), CSVData("attribute")]
		public string attribute { get; set; }

		[ProtoMember(40), CSVData("picPrefix")]
		public string picPrefix { get; set; }

		public override int ID { get { return id; } }
		private static string s_name = "GuildBuildingNameCategory";
	}

	public class GuildBuildingExcelManager : DataWithIDManager<GuildBuildingExcelEntity, int> { }
}
