/*
 * Describes sigil star rows keyed by integer id. Each row holds a sell rate, a disassembly price,
 * a float list of rarity chances, a star picture name and a filter key derived from the id.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class SigilStarExcelEntity : DataWithID<int>
	{
		public override int ID
		{
			get
			{
				return this.id;
			}
		}
		[ProtoMember(10)]
		[CSVData("id", Translator = "StringToInt")]
		public int id { get; set; }

		[CSVData("sellRate", Translator = "StringToFloat")]
		[ProtoMember(20)]
		public float sellRate { get; set; }
		
		[ProtoMember(30)]
		[CSVData("disassemblePrice", Translator = "StringToInt")]
		public int disassemblePrice { get; set; }

		/// <summary>
		/// One cell holds the whole list, which StringToFloatList parses.
		/// </summary>
		[ProtoMember(40)]
		[CSVData("rarityChance", Translator = "StringToFloatList")]
		public List<float> rarityChance { get; set; }
		
		[ProtoMember(50)]
		[CSVData("starPic")]
		public string starPic { get; set; }

		[NotMapped]
		public string GetFilterString
		{
			get
			{
				// Gives "star_5" for id 5, computed on read and not mapped.
				return "star_" + this.id;
			}
		}
	}
	public class SigilStarExcelManager : DataWithIDManager<SigilStarExcelEntity, int>
	{
	}
}
