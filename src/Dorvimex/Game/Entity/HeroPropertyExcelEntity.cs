/*
 * Describes one hero property row keyed by its string id, with a picture name and a
 * HeroPropertyType; HeroExcelEntity resolves its heroProperties ids into these rows.
 */
using ProtoBuf;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class HeroPropertyExcelEntity : DataWithID<string>
	{
		private static string s_HeroPropertyNameCategory = "HeroPropertyNameCategory";
		private static string s_HeroPropertyDescCategory = "HeroPropertyDescCategory";

        public override string ID {
            get { return id; }
        }

        [CSVData("id")]
        [ProtoMember(10)]
        public string id {get; set;}

        [CSVData("pic")]
        [ProtoMember(20)]
        public string pic {get; set;}

		[CSVData("propertyType", Translator="StringToEnumObject", EnumType=typeof(HeroPropertyType))]
		[ProtoMember(30)]
		public HeroPropertyType propertyType {get; set;}

        /// <summary>
        /// The name and description come from the localizer under separate categories, each keyed
        /// by the property id.
        /// </summary>
        public string getName {
            get { return Localizer.GetLocalization(s_HeroPropertyNameCategory, id.ToString());}
        }
		
        public string getDescription {
            get { return Localizer.GetLocalization(s_HeroPropertyDescCategory, id.ToString());}
        }
	}
}
