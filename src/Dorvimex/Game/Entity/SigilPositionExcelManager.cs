/*
 * Holds sigil position rows, each with a drop weight, a sell rate and a picture name.
 * GetRandomPosition rolls one position, optionally limited to given ids, with probability
 * proportional to dropChance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class SigilPositionExcelEntity : DataWithID<string>
	{
		public override string ID
		{
			get
			{
				return this.id;
			}
		}
		[CSVData("id")]
		[ProtoMember(10)]
		public string id { get; set; }

		[ProtoMember(20)]
		[CSVData("dropChance", Translator = "StringToFloat")]
		public float dropChance { get; set; }
		
		[CSVData("sellRate", Translator = "StringToFloat")]
		[ProtoMember(30)]
		public float sellRate { get; set; } 
		
		[ProtoMember(40)]
		[CSVData("positionPic")]
		public string positionPic { get; set; }

		[NotMapped]
		public string GetFilterString
		{
			get
			{
				// Builds a key such as "position_head" for id "head". NotMapped keeps this
				// computed key out of entity mapping.
				return "position_" + id;
			}
		}
	}
	public class SigilPositionExcelManager : DataWithIDManager<SigilPositionExcelEntity, string>
	{
		public static SigilPositionExcelManager Instance = new SigilPositionExcelManager();
		public SigilPositionExcelEntity GetRandomPosition(List<string> availablePosList = null)
		{
			var checkPosList = new List<SigilPositionExcelEntity>();
			foreach (var pos in GetList)
			{
				if (availablePosList != null && !availablePosList.Contains(pos.id))
				{
					continue;
				}
				checkPosList.Add(pos);
			}
			// With weights 1, 1 and 2, the roll lies in [0, 4). A roll of 2.5 passes the first two
			// bounds, 1 and 2, and lands in the third row.
			float sum = checkPosList.Sum(s => s.dropChance);
			float randomValue = (float)RandomGenerator.Instance.NextDouble() * sum;
			float sumPtr = 0.0f;

			foreach (var entity in checkPosList)
			{
				if (randomValue < entity.dropChance + sumPtr)
				{
					return entity; 
				}
				sumPtr += entity.dropChance;
			} 
			// Returns null when no position passes the filter or every weight is zero.
			return null;
		}
	}
}
