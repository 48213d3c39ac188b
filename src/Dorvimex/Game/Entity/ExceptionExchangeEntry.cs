/*
 * Expands one exchange rule (a type, a count and a quantity range) into concrete item entries,
 * which ExceptionExchangeSubExcelEntity.getItemEntries joins across all rules of a row. The
 * hero-based types read the hero and item tables through their singleton managers and shuffle
 * candidates on each call, so two calls on the same rule can return different items.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity {
	[ProtoBuf.ProtoContract]
	public class ExceptionExchangeEntry {
		[ProtoBuf.ProtoMember(10)]
		public ExceptionExchangeType exceptionExchangeType { get; set; }

		[ProtoBuf.ProtoMember(20)]
		public int count { get; set; }

		[ProtoBuf.ProtoMember(30)]
		public int minQuantity { get; set; }

		[ProtoBuf.ProtoMember(40)]
		public int maxQuantity { get; set; }


		public List<ExceptionExchangeItemEntry> getItemEntries() {
			var res = new List<ExceptionExchangeItemEntry>();
			// UR always yields the same item id repeated count times, each carrying the shared
			// quantity range.
			if (exceptionExchangeType == ExceptionExchangeType.UR) { 
				for (int i = 0; i < count; i++) {
					var entry = new ExceptionExchangeItemEntry();
					entry.itemId = 4200;
					entry.minQuantity = minQuantity;
					entry.maxQuantity = maxQuantity;
					res.Add(entry);
				}
			} else if (exceptionExchangeType == ExceptionExchangeType.SR) {
				// SR candidates leave out hero id 32. Sorting on fresh GUIDs shuffles the list,
				// and indexing modulo its size cycles when count exceeds the pool: with 3 heroes
				// and count 5 the picks are positions 0, 1, 2, 0, 1.
				List<HeroExcelEntity> heros = HeroExcelManager.Instance.GetList.Where(a => a.heroRarity == HeroRarity.SR && a.id != 32).ToList();
				heros = heros.OrderBy(a => System.Guid.NewGuid()).ToList();
				if (heros.Count > 0) {
					for (int i = 0; i < count; i++) {
						HeroExcelEntity hero = heros[i % heros.Count];
						var entry = new ExceptionExchangeItemEntry();
						// A hero with no FullHero item whose ItemHero attribute equals its id is
						// skipped, so the result can hold fewer than count entries.
						ItemExcelEntity item = ItemExcelManager.Instance.GetList.Find(_item => (_item.itemType == ItemType.FullHero && _item.itemAttributes[AttributeType.ItemHero].baseValue == hero.id));
						if (item != null) {
							entry.itemId = item.id;
							entry.minQuantity = minQuantity;
							entry.maxQuantity = maxQuantity;
							res.Add(entry);
						}
					}
				}
			} else {
				// A type not named below leaves this set empty, so no hero matches and nothing is
				// added.
				var allowRarity = new HashSet<HeroRarity>();
				if (exceptionExchangeType == ExceptionExchangeType.NorR) {
					allowRarity.Add(HeroRarity.R);
					allowRarity.Add(HeroRarity.N);
				} else if (exceptionExchangeType == ExceptionExchangeType.R) {
					allowRarity.Add(HeroRarity.R);
				} else if (exceptionExchangeType == ExceptionExchangeType.N) {
					allowRarity.Add(HeroRarity.N);
				}
				List<HeroExcelEntity> heros = HeroExcelManager.Instance.GetList.Where(a => allowRarity.Contains(a.heroRarity)).ToList();
				heros = heros.OrderBy(a => System.Guid.NewGuid()).ToList();
				if (heros.Count > 0) {
					for (int i = 0; i < count; i++) {
						var entry = new ExceptionExchangeItemEntry();
						// These types give the hero's soul gem item, not a full hero item.
						entry.itemId = heros[i % heros.Count].soulGemItemId;
						entry.minQuantity = minQuantity;
						entry.maxQuantity = maxQuantity;
						res.Add(entry);
					}
				}
			}
			return res;
		}
	}
}
