/*
 * Describes one drop group row that is loaded from a CSV table and serialized with protobuf. Each
 * row holds a star group key and string lists of category, position and prefix ids, the same shape
 * the GetRandomCategory, GetRandomPosition and GetRandomPrefix filters accept.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class SigilDropGroupExcelEntity : DataWithID<int>
	{
		public override int ID
		{
			get
			{
				return this.id;
			}
		}

		/// <summary>
		/// The StringToInt translator parses the id column to int, and ID exposes it as the
		/// manager's lookup key.
		/// </summary>
		[CSVData("id", Translator = "StringToInt")]
		[ProtoMember(10)]
		public int id { get; set; }
		
		/// <summary>
		/// Kept as a raw string, the same type as the groupId key that SigilDropStarExcelManager
		/// groups its rows by.
		/// </summary>
		[ProtoMember(20)]
		[CSVData("starGroup")]
		public string starGroup { get; set; }
		
		
		[ProtoMember(30)]
		[CSVData("availableCat", Translator = "StringToStringList")]
		public List<string> availableCat { get; set; }
		
		[CSVData("availablePos", Translator = "StringToStringList")]
		[ProtoMember(40)]
		public List<string> availablePos { get; set; }
		
		
		[ProtoMember(50)]
		[CSVData("avaiablePrefix", Translator = "StringToStringList")]
		public List<string> avaiablePrefix { get; set; }
		
		
		public SigilDropGroupExcelEntity()
		{
		}
	}
	public class SigilDropGroupExcelManager : DataWithIDManager<SigilDropGroupExcelEntity, int>
	{
		public static SigilDropGroupExcelManager Instance = new SigilDropGroupExcelManager();
	}
}
