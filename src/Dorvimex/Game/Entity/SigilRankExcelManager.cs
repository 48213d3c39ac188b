/*
 * Holds one row per sigil upgrade rank: a success chance, an integer requirement list, a sell loss
 * rate and a true/false flag for sub-type generation, parsed by StringToTFBool. The row count also
 * matters, because SigilMainTypeValue treats the count minus one as the top rank.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class SigilRankExcelEntity : DataWithID<int>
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

		[ProtoMember(20)]
		[CSVData("successChance", Translator = "StringToFloat")]
		public float successChance { get; set; }
		 
		
		[CSVData("requireList", Translator = "StringToIntList")]
		[ProtoMember(30)]
		public List<int> requireList { get; set; }

		[CSVData("sellLoseRate", Translator = "StringToFloat")]
		[ProtoMember(40)]
		public float sellLoseRate { get; set; }
		
		[CSVData("isGenerateSubType", Translator = "StringToTFBool")]
		[ProtoMember(50)]
		public bool isGenerateSubType { get; set; }
	}
	/// <summary>
	/// Its row count minus one is the rank at which SigilMainTypeValue.GetValueByRank adds
	/// finalGrowValue, so adding or removing rows moves that rank.
	/// </summary>
	public class SigilRankExcelManager : DataWithIDManager<SigilRankExcelEntity, int>
	{
	}
}
