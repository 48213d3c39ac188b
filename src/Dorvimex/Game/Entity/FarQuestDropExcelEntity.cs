/*
 * Loads far quest drop rows, each a weighted chance of one item within a pool, and indexes them by
 * drop rank and pool number. FarQuestLevelExcelEntity.getRandomItems fetches a pool through
 * getDropPoolList and picks at most one row, weighted by chance.
 */
using System.Collections.Generic;

using Dorvimex.Core;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Game.Entity {
	[ProtoBuf.ProtoContract]
	public class FarQuestDropExcelEntity : DataWithID<int> {
		public override int ID {
			get {
				return id;
			}
		}

		[CSVData("id", Translator = "StringToInt")]
		[ProtoBuf.ProtoMember(10)]
		public int id { get; set; }

		[CSVData("dropRank")]
		[ProtoBuf.ProtoMember(15)]
		public string dropRank { get; set; }

		[CSVData("dropPool", Translator = "StringToInt")]
		[ProtoBuf.ProtoMember(20)]
		public int dropPool { get; set; }

		/// <summary>
		/// Used as a relative weight within its pool, so the chances in a pool need not add up to
		/// 1.
		/// </summary>
		[CSVData("chance", Translator = "StringToFloat")]
		[ProtoBuf.ProtoMember(30)]
		public float chance { get; set; }

		[CSVData("itemId", Translator = "StringToInt")]
		[ProtoBuf.ProtoMember(40)]
		public int itemId { get; set; }

		[CSVData("itemQuantity", Translator = "StringToInt")]
		[ProtoBuf.ProtoMember(50)]
		public int itemQuantity { get; set; }

		[CSVData("displayInChapter", Translator = "StringToTFBool")]
		[ProtoBuf.ProtoMember(60)]
		public bool displayInChapter { get; set; }

	}

	public class FarQuestDropExcelManager : DataWithIDManager<FarQuestDropExcelEntity, int> {

		new public static FarQuestDropExcelManager Instance = new FarQuestDropExcelManager();

		/// <summary>
		/// 通过stage和dropPool定位奖池，实现阶级化奖励
		/// </summary>
		public Dictionary<string, Dictionary<int, List<FarQuestDropExcelEntity>>> stageTable = new Dictionary<string, Dictionary<int, List<FarQuestDropExcelEntity>>>();

		protected override bool Init(bool forceInit = false) {
			bool result = base.Init(forceInit);
			if (result) {
				// The table is cleared before refilling so that another Init does not add the rows
				// to the pools twice.
				this.stageTable.Clear();
				foreach (var data in this.m_list) {
					if (!this.stageTable.ContainsKey(data.dropRank)) {
						this.stageTable.Add(data.dropRank, new Dictionary<int, List<FarQuestDropExcelEntity>>());
					}
					if (!this.stageTable[data.dropRank].ContainsKey(data.dropPool)) {
						this.stageTable[data.dropRank].Add(data.dropPool, new List<FarQuestDropExcelEntity>());
					}
					// Rows keep their load order within a pool, and the weighted pick walks them
					// in that order.
					this.stageTable[data.dropRank][data.dropPool].Add(data);
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the stored list itself. An unknown rank or pool yields a new empty list, which
		/// makes the drop roll add no item.
		/// </summary>
		public List<FarQuestDropExcelEntity> getDropPoolList(string dropRank, int dropPool) {
			if (this.stageTable.ContainsKey(dropRank) && this.stageTable[dropRank].ContainsKey(dropPool)) {
				return this.stageTable[dropRank][dropPool];
			}
			return new List<FarQuestDropExcelEntity>();
		}

	}
}
