/*
 * Describes far quest levels keyed by wave count and rolls their rewards: gold and far quest token
 * amounts from ranges, plus at most one pool item chosen by weighted chance. The pool is looked up
 * in FarQuestDropExcelManager from the caller's rank id and this level's dropPool.
 */
using System.Collections.Generic;
using System.Linq;

using Dorvimex.Core;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity {
	[ProtoBuf.ProtoContract]
	public class FarQuestLevelExcelEntity : DataWithID<int> {
		public override int ID {
			get {
				return waveCount;
			}
		}

		[CSVData("waveCount", Translator = "StringToInt")]
		[ProtoBuf.ProtoMember(10)]
		public int waveCount { get; set; }

		[CSVData("levelAdjust", Translator = "StringToInt")]
		[ProtoBuf.ProtoMember(20)]
		public int levelAdjust { get; set; }

		[CSVData("possibleStageList", Translator = "StringToIntList")]
		[ProtoBuf.ProtoMember(30)]
		public List<int> possibleStageList { get; set; }

		[CSVData("goldAmount", Translator = "StringToIntRange")]
		[ProtoBuf.ProtoMember(40)]
		public IntRange goldAmount { get; set; }

		[CSVData("tokenAmount", Translator = "StringToIntRange")]
		[ProtoBuf.ProtoMember(50)]
		public IntRange tokenAmount { get; set; }

		[CSVData("dropPool", Translator = "StringToInt")]
		[ProtoBuf.ProtoMember(60)]
		public int dropPool { get; set; }

		public List<ItemDBEntity> getRandomItems(string rankId) {
			List<ItemDBEntity> res = new List<ItemDBEntity>();
			//gold
			res.Add(new ItemDBEntity(GameDefinitions.Instance.ITEM_GOLD_ID, this.goldAmount.GetRandom()));
			//far quest token
			res.Add(new ItemDBEntity(GameDefinitions.Instance.ITEM_FARQUEST_POINT_ID, this.tokenAmount.GetRandom()));
			//at most one item from the drop pool
			List<FarQuestDropExcelEntity> dropPoolQueryList = FarQuestDropExcelManager.Instance.getDropPoolList(rankId, this.dropPool);
			// 计算概率
			float totalP = 0;
			foreach (var itemDrop in dropPoolQueryList) {
				totalP += itemDrop.chance;
			}
			// p scales the random value by the total weight. The first row whose running sum
			// exceeds p wins: with chances 1 and 3 and p = 2.5, the sums are 1 and then 4, so the
			// second row drops.
			float p = (float)(RandomGenerator.Instance.NextDouble() * totalP);
			// The total is reset to serve as the running sum.
			totalP = 0;
			foreach (var itemDrop in dropPoolQueryList) {
				totalP += itemDrop.chance;
				// With an empty pool or all chances at zero, the total is 0 and p is 0, so this
				// test never passes and no pool item is added.
				if (p < totalP) {
					res.Add(new ItemDBEntity(itemDrop.itemId, itemDrop.itemQuantity));
					break;
				}
			}
			return res;
		}
	}

	public class FarQuestLevelExcelManager : DataWithIDManager<FarQuestLevelExcelEntity, int> {
	}
}
