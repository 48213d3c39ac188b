/*
 * Stores the reward chest a player holds for a far quest wave, with the wave count, a rank id and
 * its items. The items live in one string column of id:quantity pairs joined by semicolons, and
 * chestItemList parses or rebuilds that string on each access. The level and rank table rows are
 * looked up on every read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;


namespace Dorvimex.Game.Entity
{
	[ProtoBuf.ProtoContract]
	[Table("farquest_chest")]
	public class FarQuestChestDBEntity
	{
		#region Property
		[Key]
		public int chestKey { get; set; }

		[ForeignKey("playerKey")]
		public PlayerDBEntity player { get; set; }

        public int playerKey { get; set; }

		[ProtoBuf.ProtoMember(10)]
		public int waveCount { get; set; }

		[ProtoBuf.ProtoMember(20)]
		public string rankId { get; set; }

		[ProtoBuf.ProtoMember(30)]
		[StringLength(200)]
		public string chestItemStr { get; set; }

		[NotMapped]
		public List<ItemDBEntity> chestItemList
		{
			get
			{
				// An empty string means no items. A null string also yields an empty list, because
				// Split throws on null and the catch returns one.
				if (chestItemStr == String.Empty)
				{
					return new List<ItemDBEntity>();
				}
				else
				{
					// Any malformed pair, such as one with no colon, discards the whole list
					// rather than only that entry.
					try
					{
						var itemData = chestItemStr.Split(new char[] { ';' });
						var itemList = new List<ItemDBEntity>();
						foreach (string itemString in itemData)
						{
							string[] itemProp = itemString.Split(new char[] { ':' });
							int itemID = Convert.ToInt32(itemProp[0]);
							int quantity = Convert.ToInt32(itemProp[1]);
							// Entries with zero or negative quantity are dropped, so "5:2;7:0"
							// gives only item 5 with quantity 2.
							if (quantity > 0)
							{
								itemList.Add(new ItemDBEntity(itemID, quantity));
							}
						}
						return itemList;
					}
					catch (Exception)
					{
						return new List<ItemDBEntity>();
					}
				}
			}
			set
			{
				if (value == null || value.Count == 0)
				{
					chestItemStr = null;
				}
				else
				{
					chestItemStr = value.Select(a => a.itemId + ":" + a.quantity).Aggregate((a, b) => a + ";" + b);
				}
			}
		}


		#endregion

		#region Function
		public FarQuestLevelExcelEntity getLevelExcelData
		{
			get
			{
				return FarQuestLevelExcelManager.Instance.GetDataByID(waveCount);
			}
		}

		public FarQuestRankExcelEntity getRankExcelData
		{
			get
			{
				return FarQuestRankExcelManager.Instance.GetDataByID(rankId);
			}
		}

		public override String ToString()
		{
			return String.Format("Count={0} \nitems={1}", waveCount, chestItemStr);
		}
		#endregion Function
	}
}
