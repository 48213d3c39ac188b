/*
 * Describes sigil rarity rows keyed by integer id. Each row holds a sell rate, frame and
 * background picture names and a name color tag, plus a localized name and a filter key that are
 * both derived from the id.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class SigilRarityExcelEntity : DataWithID<int>
	{
		public override int ID
		{
			get
			{
				return this.id;
			}
		}
		[CSVData("id", Translator = "StringToInt")]
		[ProtoMember(10)]
		public int id { get; set; }

		private static string s_SigilRarityNameCategory = "SigilRarityName";
		public string getName
		{
			get
			{
				// The name comes from the SigilRarityName localization category with the id as
				// text, so rarity 3 is looked up under the key "3".
				return Localizer.GetLocalization(s_SigilRarityNameCategory, id.ToString(), true); 
			}
		}

		[ProtoMember(20)]
		[CSVData("sellRate", Translator = "StringToFloat")]
		public float sellRate { get; set; }
		
		[ProtoMember(30)]
		[CSVData("framePicName")]
		public string framePicName { get; set; }
		
		[ProtoMember(40)]
		[CSVData("bgPicName")]
		public string bgPicName { get; set; }
		
		[ProtoMember(50)]
		[CSVData("nameColorTag")]
		public string nameColorTag { get; set; }

		[NotMapped]
		public string GetFilterString
		{
			get
			{
				// Gives "rarity_3" for id 3. NotMapped keeps this computed key out of entity
				// mapping.
				return "rarity_" + this.id;
			}
		}
	}
	public class SigilRarityExcelManager : DataWithIDManager<SigilRarityExcelEntity, int>
	{
	}
}
