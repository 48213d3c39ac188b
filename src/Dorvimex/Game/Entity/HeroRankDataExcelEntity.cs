/*
 * Describes the display data for one rank: its number, which is also its ID, a frame picture name,
 * and a localized name looked up by the rank as decimal text.
 */
using ProtoBuf;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class HeroRankDataExcelEntity : DataWithID<int> {
		private static string s_HeroRankDataNameCategory = "HeroRankDataNameCategory";

		public override int ID {
            get { return rank; }
        }

		[CSVData("rank", Translator="StringToInt")]
		[ProtoMember(10)]
		public int rank { get;set; }
        
        public string getName {
            get { return Localizer.GetLocalization(s_HeroRankDataNameCategory, rank.ToString());}
        }

        [CSVData("framePic")]
        [ProtoMember(20)]
        public string framePic {get; set;}
	}
}
