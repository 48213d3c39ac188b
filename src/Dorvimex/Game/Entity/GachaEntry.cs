/*
 * Models a gacha draw table as a tree: GachaEntryPool nodes hold weighted children, and
 * GachaEntryItem leaves each wrap one item. A draw walks down from a pool, picking an unlocked
 * child by weight at each level and multiplying in each pool's quantity multiplier. It ends when a
 * leaf returns a copy of its item with the scaled quantity. The same tree yields full item lists,
 * unlocked item lists and each item's overall probability. Unlocking is decided at the leaves by
 * stage progress and passes up to the pools.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
	public abstract class GachaEntry
    {
        public int specId; 
		public float chance;
		/// <summary>
		/// A pool's draw sets this to the specId of the child it picked, or to 0 when nothing was
		/// picked.
		/// </summary>
		public int previousIdsFromRandomItem;
		public int quantityMultiply = 1;

		public abstract GachaItemExcelEntity getRandomItem(PlayerData playerData, int multiply = 1);
		public abstract List<GachaItemExcelEntity> getAllItems();
		public abstract List<DorvimexTuple<GachaItemExcelEntity, float>> getAllItemsWithChance(PlayerData playerData, int multiply = 1, float baseChance = 1f);
		public abstract List<GachaItemExcelEntity> getAllUnlockItems(PlayerData playerData);

		public abstract Boolean isUnlock(PlayerData playerData);
	}

	public class GachaEntryPool : GachaEntry
	{
		public List<GachaEntry> entryList = new List<GachaEntry>();

		public GachaEntryPool(int poolId, float chance = 1f, int quantityMultiply = 1)
		{
			this.specId = poolId;
			this.chance = chance;
			this.quantityMultiply = quantityMultiply;
		}

		public override GachaItemExcelEntity getRandomItem(PlayerData playerData, int multiply = 1)
		{
			this.previousIdsFromRandomItem = 0;
			//Invalid GatchaPool
			if (this.entryList.Count == 0)
			{
				return null;
			}

			float totalChanceAll = 0;
			// Each tuple holds the running total of chances so far. Unlocked chances 1 and 3 give
			// thresholds 1 and 4, so a pick of 2.5 lands on the second child.
			List<DorvimexTuple<float, GachaEntry>> listEntryfloat = new List<DorvimexTuple<float, GachaEntry>>();
			foreach (GachaEntry entry in this.entryList)
			{
				if (entry.isUnlock(playerData))
				{
					totalChanceAll += entry.chance;
					listEntryfloat.Add(new DorvimexTuple<float, GachaEntry>(totalChanceAll, entry));
				}
			}

			// When there is no positive total, for example when no child is unlocked, the pick is
			// uniform over all children, locked ones included.
			if (totalChanceAll > 0)
			{
				//Random item
				float randomPick = Convert.ToSingle(RandomGenerator.Instance.NextDouble() * totalChanceAll);

				foreach (var T in listEntryfloat)
				{
					if (randomPick < T.item1)
					{
						// The child draws before its specId is read. An item leaf sets its specId
						// to -1 while drawing, so the pool records -1 for it.
						GachaItemExcelEntity result = T.item2.getRandomItem(playerData, multiply * quantityMultiply);
						previousIdsFromRandomItem = T.item2.specId;
						return result;
					}
				}
			}
			else
			{
				int randomPick = RandomGenerator.Instance.Next(0, entryList.Count);
				var result = entryList[randomPick].getRandomItem(playerData, multiply * quantityMultiply);
				previousIdsFromRandomItem = entryList[randomPick].specId;
				return result;
			}

			return null;
		}

		/// <summary>
		/// Lists every leaf item as stored, locked or not, without any quantity multiplier.
		/// </summary>
		public override List<GachaItemExcelEntity> getAllItems()
		{
			var result = new List<GachaItemExcelEntity>();
			foreach (GachaEntry entry in this.entryList)
			{
				result.AddRange(entry.getAllItems()); 
			}
			return result;
		}

		public override List<DorvimexTuple<GachaItemExcelEntity, float>> getAllItemsWithChance(PlayerData playerData, int multiply = 1, float baseChance = 1f)
		{
			var result = new List<DorvimexTuple<GachaItemExcelEntity, float>>();

			//New chance of items
			var totalEntryChanceForCalculation = entryList.Sum((GachaEntry e) => e.isUnlock(playerData) ? e.chance : 0);

            foreach (GachaEntry entry in entryList)
			{
				if (entry.isUnlock(playerData))
				{
					// Each child's chance is the base chance times its share, e.g. base 1,
					// children 1 and 3 give 0.25 and 0.75.
					var childItemList = entry.getAllItemsWithChance(playerData, multiply * quantityMultiply, baseChance * entry.chance / totalEntryChanceForCalculation);
					result.AddRange(childItemList);
				}
			}
			return result;
		}

        public override List<GachaItemExcelEntity> getAllUnlockItems(PlayerData playerData)
        {
            var resultList = new List<GachaItemExcelEntity>();
            foreach (var entry in this.entryList)
            {
                if (entry.isUnlock(playerData))
                {
                    resultList.AddRange(entry.getAllUnlockItems(playerData));
                }
            }
            return resultList;
        }

		/// <summary>
		/// Create a Clone of GachaEntryPool
		/// </summary>
		public GachaEntryPool clone()
		{
			// MemberwiseClone is shallow, so the copy shares the same entryList instance as the
			// source.
			return MemberwiseClone() as GachaEntryPool;
		}


		public override bool isUnlock(PlayerData playerData)
		{
			// A pool with no children counts as unlocked; otherwise one unlocked child is enough.
			if (this.entryList.Count == 0)
			{
				return true;
			}

			foreach (var item in entryList)
			{
				if (item.isUnlock(playerData))
				{
					return true;
				}
			}
			return false;
		}
	}


	public class GachaEntryItem : GachaEntry
	{
		public GachaItemExcelEntity gachaItem = new GachaItemExcelEntity();

		/// <summary>
		/// This constructor leaves chance at 0, so such a leaf has no weight unless chance is set
		/// later.
		/// </summary>
		public GachaEntryItem()
		{
			this.quantityMultiply = 1;
		}

		public GachaEntryItem(GachaItemExcelEntity gachaItem)
		{
			this.gachaItem = gachaItem;
			this.quantityMultiply = 1;
			this.chance = gachaItem.itemChance;
		}

		public override GachaItemExcelEntity getRandomItem(PlayerData playerData, int multiply = 1)
		{
			this.specId = -1;
			// The table item is cloned, so scaling the quantity never changes the shared template.
			GachaItemExcelEntity result = gachaItem.clone();
			result.itemQuantity *= multiply;
			return result;
		}

		public override List<GachaItemExcelEntity> getAllItems()
		{
			var result = new List<GachaItemExcelEntity>();
			result.Add(this.gachaItem);
			return result;
		}

		public override List<DorvimexTuple<GachaItemExcelEntity, float>> getAllItemsWithChance(PlayerData playerData, int multiply = 1, float baseChance = 1f)
		{
			var result = new List<DorvimexTuple<GachaItemExcelEntity, float>>();
			if (isUnlock(playerData))
			{
				GachaItemExcelEntity itemCopyWithMultiply = gachaItem.clone();
				itemCopyWithMultiply.itemQuantity *= multiply;
				result.Add(new DorvimexTuple<GachaItemExcelEntity, float>(itemCopyWithMultiply, baseChance));
			}
			return result;
		}

        public override List<GachaItemExcelEntity> getAllUnlockItems(PlayerData playerData)
        {
			if (isUnlock(playerData))
            {
                // Unlike the draw, this returns the template item itself, unscaled.
                List<GachaItemExcelEntity> result = new List<GachaItemExcelEntity>();
                result.Add(gachaItem);
                return result;
            }
            else
            {
                return new List<GachaItemExcelEntity>();
            }
        }


		public override Boolean isUnlock(PlayerData playerData)
		{
			// A stage id of "0" means always unlocked. An id with no campaign stage row means
			// locked. Otherwise the stage must be cleared.
			if (this.gachaItem.unlockNormalStage == "0")
			{
				return true;
			}

			var campaignEntity = CampaignStageExcelManager.Instance.GetDataByID(this.gachaItem.unlockNormalStage);

			if (campaignEntity == null)
			{
				return false;
			}
			else
			{
				return playerData.checkStageProgress(campaignEntity) == StageProgressState.cleared;
			}
		}
	}
}
