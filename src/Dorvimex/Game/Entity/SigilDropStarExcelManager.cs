/*
 * Loads star drop rows and, after each successful base load, groups them by groupId so that
 * GetStarByGroupID can roll a star for a group. Each row's chance counts against its group's
 * total, so the chances in a group need not sum to one.
 */
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	public class SigilDropStarExcelEntity : DataWithID<int>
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
		
		[CSVData("groupId")]
		[ProtoMember(20)]
		public string groupId { get; set; }

		[ProtoMember(30)]
		[CSVData("star", Translator = "StringToInt")]
		public int star { get; set; }

		[ProtoMember(40)]
		[CSVData("chance", Translator = "StringToFloat")]
		public float chance { get; set; }
		
		public SigilDropStarExcelEntity()
		{
		}
	}
	public class SigilDropStarExcelManager : DataWithIDManager<SigilDropStarExcelEntity, int>
	{
		public static SigilDropStarExcelManager Instance = new SigilDropStarExcelManager();
		/// <summary>
		/// Rebuilt from m_list in Init. Rows keep their table order within a group, and that order
		/// fixes the cumulative ranges used by the roll.
		/// </summary>
		private Dictionary<string, List<SigilDropStarExcelEntity>> dataTable = new Dictionary<string, List<SigilDropStarExcelEntity>>();
		protected override bool Init(bool forceInit = false)
		{
			bool result = base.Init(forceInit);
			if (result)
			{
				// Cleared first so that a forced re-init does not add the rows a second time.
				dataTable.Clear();
				foreach (var entity in m_list)
				{
					if (!dataTable.ContainsKey(entity.groupId))
					{
						dataTable.Add(entity.groupId, new List<SigilDropStarExcelEntity>());
					}
					dataTable[entity.groupId].Add(entity);
				}
			}
			return result;
		}
		public int GetStarByGroupID(string groupId)
		{
			if (dataTable.ContainsKey(groupId))
			{
				List<SigilDropStarExcelEntity> ls = dataTable[groupId];
				float sum = ls.Sum(d => d.chance);
				float randomValue = (float)RandomGenerator.Instance.NextDouble() * sum;
				float sumPtr = 0.0f;
				foreach (var dropInfo in ls)
				{
					// Example: chances 0.6 and 0.4 give a sum of 1.0. A roll of 0.7 fails 0.7 <
					// 0.6, then passes 0.7 < 1.0, so the second row's star is returned.
					if (randomValue < dropInfo.chance + sumPtr)
					{
						return dropInfo.star; 
					}
					sumPtr += dropInfo.chance;
				}
			}
			// Reached for an unknown group, or when every chance in the group is zero.
			return 0;
		} 
	}
}
