/*
 * Maps gacha function ids to weighted sets of item groups. Each match row links a gachaFuncId to a
 * group from GachaItemExcelManager with a chance and a quantity multiplier. Init indexes the rows
 * by gachaFuncId. getPool then builds one combined GachaEntryPool per function id on first request
 * and caches it. It pulls group pools from GachaItemExcelManager, so that manager must already be
 * loaded, or the groups are skipped and the cached pool stays empty.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Data;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[ProtoContract()]
	public class GachaMatchExcelEntity : DataWithID<int>
	{
		public override int ID
		{
			get { return sequentialId; }
		}

		[ProtoMember(10)]
		[CSVData("sequentialId", Translator="StringToInt")]
		public int sequentialId { get; set;}
	
		[ProtoMember(20)]
		[CSVData("gachaFuncId", Translator="StringToInt")]
		public int gachaFuncId { get; set;}

		[ProtoMember(30)]
		[CSVData("gachaGroupId")]
		public string groupId { get; set;}
		
		[ProtoMember(40)]
		[CSVData("chance", Translator="StringToFloat")]
		public float chance { get; set;}
		
		[ProtoMember(70)]
		[CSVData("quantityMultiply", Translator="StringToInt")]
		public int quantityMultiply { get; set;}
	}

	public class GachaMatchExcelManager : DataWithIDManager<GachaMatchExcelEntity, int>
	{
		public static GachaMatchExcelManager Instance = new GachaMatchExcelManager();

		/// <summary>
		/// Rows grouped by gachaFuncId, in m_list order.
		/// </summary>
		Dictionary<int, List<GachaMatchExcelEntity>> dataTable = new Dictionary<int, List<GachaMatchExcelEntity>>();

		/// <summary>
		/// Combined pools built by getPool, keyed by gachaFuncId.
		/// </summary>
		public Dictionary<int, GachaEntryPool> groupTable = new Dictionary<int, GachaEntryPool>();

		/// <summary>
		/// Rebuilds dataTable from the rows after each successful init; the pools built from it
		/// are built again on request.
		/// </summary>
		protected override bool Init(bool forceInit = false)
		{
			bool result = base.Init(forceInit);
			
			if(result == true)
			{
				dataTable.Clear();
				// Clearing the cached pools forces getPool to rebuild them from the new rows.
				groupTable.Clear();
				foreach(GachaMatchExcelEntity data in m_list)
				{
					if(!dataTable.ContainsKey(data.gachaFuncId))
					{
						dataTable.Add(data.gachaFuncId, new List<GachaMatchExcelEntity>());
					}

					dataTable[data.gachaFuncId].Add(data);
				}
			}
			
			return result;
		}
		
		public GachaEntryPool getPool(int gachaFuncId)
		{
			// An id with no match rows gives null, and nothing is cached for it.
			if(!dataTable.ContainsKey(gachaFuncId))
			{
				return null;
			}

			if(groupTable.ContainsKey(gachaFuncId))
			{
				return groupTable[gachaFuncId];
			}
			
			// The outer pool is registered before it is filled. Its entries are the group pools,
			// each configured by its match row.
			groupTable.Add(gachaFuncId, new GachaEntryPool(0, 1.0f));
			foreach(GachaMatchExcelEntity data in dataTable[gachaFuncId])
			{
				// Groups that GachaItemExcelManager does not know are skipped without notice.
				GachaEntryPool pool = GachaItemExcelManager.Instance.getPool(data.groupId);
				if(pool != null)
				{
					// The spec id, chance and multiplier are written to the clone, not to the pool
					// stored in GachaItemExcelManager.groupTable.
					pool = pool.clone();
					pool.specId = data.sequentialId;
					pool.chance = data.chance;
					pool.quantityMultiply = data.quantityMultiply;
					groupTable[data.gachaFuncId].entryList.Add(pool);
				}
			}
			
			return groupTable[gachaFuncId];
		}
	}
}
