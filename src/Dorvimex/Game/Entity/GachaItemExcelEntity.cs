/*
 * Holds the item entries of the gacha item table and groups them by groupId. Each row is one
 * possible reward: an item id and quantity with a draw chance, an optional broadcast flag and a
 * campaign stage id. After the base load, GachaItemExcelManager.Init puts every row into a
 * GachaEntryPool keyed by groupId. GachaMatchExcelManager later fetches those pools by group name
 * with getPool.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[ProtoContract()]
	public class GachaItemExcelEntity : DataWithID<int>
	{
		public override int ID
		{
			get { return sequentialId; }
		}
		
		[ProtoMember(10)]
		[CSVData("groupId")]
		public string groupId { get; set; }

		[ProtoMember(20)]
		[CSVData("sequentialId", Translator="StringToInt")]
		public int sequentialId { get; set; }

		[ProtoMember(50)]
		[CSVData("itemId", Translator="StringToInt")]
		public int itemId { get; set; }

		/// <summary>
		/// Builds a new ItemDBEntity on every read, so changing the returned object does not alter
		/// this row.
		/// </summary>
		public ItemDBEntity itemDBEntity
		{
			get
			{
				return new ItemDBEntity(itemId, itemQuantity);
			}
		}
		
		[ProtoMember(60)]
		[CSVData("itemQuantity", Translator="StringToInt")]
		public int itemQuantity { get; set; }

		[ProtoMember(70)]
		[CSVData("itemChance", Translator="StringToFloat")]
		public float itemChance { get; set; }

		[ProtoMember(90)]
		[CSVData("isBroadcast", Translator="StringToTFBool")]
		public bool isBroadCast { get; set; }

		[ProtoMember(110)]
		[CSVData("unlockNormalStage")]
		public string unlockNormalStage { get; set; }
		
		public CampaignStageExcelEntity unlockStage
		{
			get { return CampaignStageExcelManager.Instance.GetDataByID(unlockNormalStage); }
		}

		/// <summary>
		/// A shallow copy: reference-typed properties such as groupId are shared with the source
		/// row.
		/// </summary>
		public GachaItemExcelEntity clone()
		{
			GachaItemExcelEntity newObj = (GachaItemExcelEntity)this.MemberwiseClone();

			return newObj;
		}
	}
	
	public class GachaItemExcelManager : DataWithIDManager<GachaItemExcelEntity, int>
	{
		public static GachaItemExcelManager Instance = new GachaItemExcelManager();
		
		public Dictionary<string, GachaEntryPool> groupTable = new Dictionary<string, GachaEntryPool>();

		protected override bool Init(bool forceInit = false)
		{
			bool result = base.Init(forceInit);
			if(result == true)
			{
				// Rebuilt from scratch on each successful init so rows from an earlier load do not
				// linger. The first row seen for a group supplies the pool's constructor
				// arguments, its sequentialId and 1.0f. Every row, including that first one, is
				// then added to the entry list in m_list order.
				groupTable = new Dictionary<string, GachaEntryPool>();
				foreach(GachaItemExcelEntity gachaItem in m_list)
				{
					if(!groupTable.ContainsKey(gachaItem.groupId))
					{
						GachaEntryPool pool = new GachaEntryPool(gachaItem.sequentialId, 1.0f);
						groupTable.Add(gachaItem.groupId, pool);
					}
					
					GachaEntryItem gachaEntryItem = new GachaEntryItem(gachaItem);
					groupTable[gachaItem.groupId].entryList.Add(gachaEntryItem);
				}
			}
			return result;
		}
	
		/// <summary>
		/// Returns null for an unknown group instead of throwing.
		/// </summary>
		public GachaEntryPool getPool(string groupId)
		{
			if(groupTable.ContainsKey(groupId))
			{
				return groupTable[groupId];
			}

			return null;
		}
	}
}
