/*
 * Holds one hero's saved state and works out its stats from it. The class is a database row for
 * the "hero" table, keyed by heroKey, and also a protobuf contract. The heroId, exp, star and rank
 * setters clear cached game-table rows, and lazy getters look those rows up again on next use.
 * getHeroAttributes builds a cached attribute total from several sources: star and level, past and
 * current rank equipment, guild buildings, awakening, enchants and sigils. getFightPower turns
 * that total into an integer score, and the CompareTo methods sort by it. Other helpers round-trip
 * the hero through short strings, deep-copy it through protobuf, and build a fixed real-PVP copy.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using ProtoBuf;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Factory;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
	[ProtoContract]
	[Table("hero")]
	public class HeroDBEntity
	{
		/// <summary>
		/// Backing fields for the heroId, exp, star and rank properties. Their setters also reset
		/// the cached rows that depend on them, so writing these fields directly would leave those
		/// caches stale.
		/// </summary>
		[NotMapped]
		private int _heroId;
		[NotMapped]
		private int _exp;
		[NotMapped]
		private int _star;
		[NotMapped]
		private int _rank;
		/// <summary>
		/// Cached table rows filled lazily by the matching getters. Null means "look up again", so
		/// a lookup that finds nothing is retried on every access.
		/// </summary>
		[NotMapped]
		private HeroStarExcelEntity _starEntity;
		[NotMapped]
		private HeroStarPriceExcelEntity _starPriceEntity;
		[NotMapped]
		private HeroRankExcelEntity _rankEntity;
		[NotMapped]
		private HeroLevelExpData _levelData;
		[NotMapped]
		private HeroExcelEntity _heroExcelEntity;
		/// <summary>
		/// Result cache for getHeroAttributes. None of the setters reset it, so changes to star,
		/// rank, equipment or sigils show up only after a call with forceRefresh set to true.
		/// </summary>
		private HeroTotalAttribute _totalAttribute;

		[ProtoMember(4)]
		[Key]
		public int heroKey { get; set; }

		/// <summary>
		/// Keyed by skill id. getSkillById adds entries on demand, so reading skills can grow this
		/// dictionary.
		/// </summary>
		[NotMapped]
		[ProtoMember(190)]
		public Dictionary<int, HeroSkillDBEntity> skillDict = new Dictionary<int, HeroSkillDBEntity>();

		[ForeignKey("playerKey")]
		[ProtoMember(5)]
		public PlayerDBEntity player { get; set; }

		[ProtoMember(6)]
		public int playerKey { get; set; }

		/// <summary>
		/// Both the star row and the star price row depend on star, so both are cleared here.
		/// </summary>
		[Required]
		[ProtoMember(30)]
		public int star {
			get {
				return _star;
			}
			set {
				_star = value;
				_starEntity = null;
				_starPriceEntity = null;
			}
		}

		/// <summary>
		/// Only the rank row is cached; rankDataEntity is looked up fresh on every access.
		/// </summary>
		[ProtoMember(40)]
		[Required]
		public int rank {
			get {
				return _rank;
			}
			set {
				_rank = value;
				_rankEntity = null;
			}
		}


		[ProtoMember(50)]
		[Required]
		public bool isMercenary { get; set; }

		[ProtoMember(60)]
		[Required]
		public DateTime mercenaryStartTime { get; set; }

		[ProtoMember(70)]
		[Required]
		public int mercenaryGoldValue { get; set; }

		[Required]
		[ProtoMember(80)]
		public float farQuestLifePercentage { get; set; }

		[ProtoMember(90)]
		[Required]
		public float farQuestManaPercentage { get; set; }

		[ProtoMember(100)]
		[Required]
		public int fightPower { get; set; }

		[Required]
		[ProtoMember(110)]
		public int awakenTier { get; set; }

		/// <summary>
		/// Only the hero table row is reset here. starEntity and rankEntity, which also look up by
		/// heroId, keep their old rows until star or rank is set again.
		/// </summary>
		[Required]
		[ProtoMember(10)]
		public int heroId {
			get {
				return _heroId;
			}
			set {
				_heroId = value;
				_heroExcelEntity = null;
			}
		}

		/// <summary>
		/// The level is derived from exp, so the cached level row is dropped and recomputed on next
		/// access.
		/// </summary>
		[Required]
		[ProtoMember(20)]
		public int exp {
			get {
				return _exp;
			}
			set {
				_exp = value;
				_levelData = null;
			}
		}

		/// <summary>
		/// Looked up by the pair (heroId, star).
		/// </summary>
		[NotMapped]
		public HeroStarExcelEntity starEntity {
			get {
				if (_starEntity == null)
				{
					_starEntity = HeroStarExcelManager.Instance.getStarEntity(heroId, star);
				}
				return _starEntity;
			}
		}

		/// <summary>
		/// Looked up by star alone, so heroes at the same star share one price row.
		/// </summary>
		[NotMapped]
		public HeroStarPriceExcelEntity starPriceEntity {
			get {
				if (_starPriceEntity == null) {
					_starPriceEntity = HeroStarPriceExcelManager.Instance.GetDataByID(star);
				}

				return _starPriceEntity;
			}
		}

		[NotMapped]
		public HeroRankExcelEntity rankEntity {
			get {
				if (_rankEntity == null)
				{
					_rankEntity =  HeroRankExcelManager.Instance.getHeroRankEntity(heroId, rank);
				}
				return _rankEntity;
			}
		}

		/// <summary>
		/// Not cached, so every access does a fresh lookup by rank.
		/// </summary>
		[NotMapped]
		public HeroRankDataExcelEntity rankDataEntity {
			get {
				return DataWithIDManager<HeroRankDataExcelEntity, int>.Instance.GetDataByID(rank);
			}
		}

		/// <summary>
		/// Reads _exp directly, so the value matches whatever the exp setter last stored.
		/// </summary>
		[NotMapped]
		public HeroLevelExpData levelData {
			get {
				if (_levelData == null)
				{
					_levelData = HeroLevelExcelManager.Instance.getLevelDataFromExp(_exp);
				}

				return _levelData;
			}
		}

		[NotMapped]
		public HeroExcelEntity heroExcelEntity {
			get {
				if (_heroExcelEntity == null)
				{
					_heroExcelEntity = HeroExcelManager.Instance.GetDataByID(heroId);
				}
				return _heroExcelEntity;
			}
		}

		/// <summary>
		/// Looked up on every access with a key built from heroId and awakenTier; heroId 12 at
		/// awakenTier 2 gives the key "12_2".
		/// </summary>
		[NotMapped]
		public HeroAwakenExcelEntity heroAwakenExcelEntity {
			get {
				return HeroAwakenExcelManager.Instance.GetDataByID(heroId.ToString() + "_" + awakenTier.ToString());
			}
		}

		/// <summary>
		/// Builds a new dictionary on each access, with one entry per slot of the current rank's
		/// equipList, keyed by slot index. If the listed item id is missing from the item table,
		/// the entry is itemId 0 with enchant -1. Otherwise it takes the item id, plus the enchant
		/// from equipDict at the same slot when present, and -1 when not. For example, equipList
		/// [501, 502] with equipDict holding only slot 1 at enchant 3 gives {0: 501/-1, 1: 502/3}.
		/// The result is empty when the rank row is null.
		/// </summary>
		[NotMapped]
		public Dictionary<int, ItemDBEntity> equipItemDict {
			get {
				Dictionary<int, ItemDBEntity> returnDict = new Dictionary<int, ItemDBEntity>();
				if (rankEntity != null) {
					for (int key = 0; key < rankEntity.equipList.Count; key++) {
						ItemDBEntity addItemDBEntity = new ItemDBEntity();
						addItemDBEntity.itemId = 0;
						addItemDBEntity.enchantValue = -1;
						if (DataWithIDManager<ItemExcelEntity, int>.Instance.GetTable.ContainsKey(rankEntity.equipList[key])) {
							addItemDBEntity.itemId = rankEntity.equipList[key];
							if (equipDict.ContainsKey(key)) {
								addItemDBEntity.enchantValue = equipDict[key].enchantValue;
							}
						}
						returnDict.Add(key, addItemDBEntity);
					}
				}

				return returnDict;
			}
		}

		/// <summary>
		/// Sets every stored slot to -1 instead of removing it. The slot records stay, but
		/// getHeroAttributes skips any slot whose enchant is below 0.
		/// </summary>
		public void cleanAllEquip() {
			foreach (KeyValuePair<int, HeroEquipDBEntity> equip in equipDict) {
				equip.Value.enchantValue = -1;
			}
		}

		/// <summary>
		/// Updates the slot in place when it exists. Otherwise it creates one through the factory,
		/// tags it with pos and heroKey, and adds it. playerData is used only by the factory.
		/// </summary>
		public void changeEquipValue(PlayerData playerData, int pos, int newEnchantValue) {
			if (equipDict.ContainsKey(pos)) {
				equipDict[pos].enchantValue = newEnchantValue;
			} else {
				HeroEquipDBEntity newEquip = Dorvimex.Game.Factory.DataFactoryBase.Instance.createEquip(playerData, this);
				newEquip.pos = pos;
				newEquip.enchantValue = newEnchantValue;
				newEquip.heroKey = heroKey;
				equipDict.Add(pos, newEquip);
			}
		}

		/// <summary>
		/// Keyed by slot position, which matches the index into the current rank's equipList that
		/// equipItemDict uses.
		/// </summary>
		[NotMapped]
		[ProtoMember(200)]
		public Dictionary<int, HeroEquipDBEntity> equipDict = new Dictionary<int, HeroEquipDBEntity>();

		[ProtoMember(210)]
		[NotMapped]
		public Dictionary<int, HeroAwakenEquipDBEntity> awakenDic = new Dictionary<int, HeroAwakenEquipDBEntity>();

		[ProtoMember(220)]
		[NotMapped]
		public Dictionary<int, HeroEnchantData> enchantDic = new Dictionary<int, HeroEnchantData>();

		/// <summary>
		/// Keyed by each sigil's position string, so a hero holds at most one sigil per position.
		/// </summary>
		[ProtoMember(230)]
		[NotMapped]
		public Dictionary<string, SigilDBEntity> sigilDic = new Dictionary<string, SigilDBEntity>();

		/// <summary>
		/// An occupied position is checked first and wins over every other result. A sigil that
		/// already has a heroKey is rejected unless isInit is set, which lets loading re-attach
		/// sigils whose owner is already recorded. On success the sigil is tagged with this hero's
		/// key before being stored.
		/// </summary>
		public Dorvimex.Game.Utilities.GameOPResultCode EquipSigil(SigilDBEntity sigil, bool isInit = false) {
			GameOPResultCode resultCode = GameOPResultCode.Success;
			if (sigilDic.ContainsKey(sigil.position))
			{
				resultCode = GameOPResultCode.HeroAlreadyHaveSigilAtPosition;
			} else if (sigil.heroKey.HasValue && !isInit) {
				resultCode = GameOPResultCode.SigilIsEquipOnOtherHero;
			} else {
				sigil.heroKey = heroKey;
				sigilDic.Add(sigil.position, sigil);
				resultCode = GameOPResultCode.Success;
			}
			return resultCode;
		}

		/// <summary>
		/// Clears the sigil's heroKey before removing it, so EquipSigil will accept that sigil
		/// again later. Returns false when the position is empty.
		/// </summary>
		public bool DisassembleSigil(string position) {
			if (sigilDic.ContainsKey(position))
			{
				sigilDic[position].heroKey = null;
				sigilDic.Remove(position);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Walks the awaken row's newSkillList by index. Each getSkill call may add a missing entry
		/// to skillDict; ids absent from the skill table return null and are left out.
		/// </summary>
		public List<HeroSkillDBEntity> getAllSkills(PlayerData playerData) {
			List<HeroSkillDBEntity> returnList = new List<HeroSkillDBEntity>();

			for (int i = 0; i < heroAwakenExcelEntity.newSkillList.Count; i++) {
				HeroSkillDBEntity skillEntity = getSkill(playerData, i);
				if (skillEntity != null) {
					returnList.Add(skillEntity);
				}
			}

			return returnList;
		}

		public HeroSkillDBEntity getSkill(PlayerData playerData, int index) {
			if (index < heroAwakenExcelEntity.newSkillList.Count) {
				int skillId = heroAwakenExcelEntity.newSkillList[index];
				return getSkillById(playerData, skillId);
			} else {
				return null;
			}
		}

		/// <summary>
		/// Unlocking compares star, not rank, against unlockRank. When unlocked, an existing entry
		/// is raised to at least level 1 and a missing one is created at level 1. When locked, an
		/// existing entry is returned unchanged and a missing one is created at level 0. For
		/// example, with star 3 and unlockRank 4 a new entry starts at level 0, and the first call
		/// after star reaches 4 raises it to 1. Only newly created entries get heroId, skillId and
		/// heroKey set here.
		/// </summary>
		public HeroSkillDBEntity getSkillById(PlayerData playerData, int skillId) {
			HeroSkillExcelEntity excelEntity = DataWithIDManager<HeroSkillExcelEntity, int>.Instance.GetDataByID(skillId);
			if (excelEntity != null) {
				HeroSkillDBEntity outSkillEntity = null;
				if (star >= excelEntity.unlockRank) {
					if (skillDict.ContainsKey(skillId)) {
						if (skillDict[skillId].level <= 0) {
							skillDict[skillId].level = 1;
						}
						return skillDict[skillId];
					} else {
						outSkillEntity = DataFactoryBase.Instance.createHeroSkill(playerData, this);
						outSkillEntity.level = 1;
						skillDict.Add(skillId, outSkillEntity);
					}
				} else {
					if (skillDict.ContainsKey(skillId)) {
						return skillDict[skillId];
					} else {
						outSkillEntity = DataFactoryBase.Instance.createHeroSkill(playerData, this);
						outSkillEntity.level = 0;
						skillDict.Add(skillId, outSkillEntity);
					}
				}
					
				outSkillEntity.heroId = heroId;
				outSkillEntity.skillId = skillId;
				outSkillEntity.heroKey = heroKey;

				return outSkillEntity;
			} else {
				return null;
			}
		}

		/// <summary>
		/// Time elapsed since mercenaryStartTime, or zero when not a mercenary. Subtract gives a
		/// negative span if nowTime is earlier than the start.
		/// </summary>
		public TimeSpan getMercenaryKeepTime(DateTime nowTime) {
			if (isMercenary)
				return nowTime.Subtract (mercenaryStartTime);
			else
				return new TimeSpan (0);
		}

		/// <summary>
		/// Base price plus level times the per-level price, converted to int; the level comes from
		/// levelData, which is derived from exp.
		/// </summary>
		public int mercenaryUsingPrice() {
			return Convert.ToInt32(GameDefinitions.Instance.MERCENARY_PRICE_BASE + levelData.level * GameDefinitions.Instance.MERCENARY_PRICE_LEVEL);
		}

		/// <summary>
		/// Per-second bonus multiplied by the seconds kept. This is zero for a non-mercenary,
		/// because the keep time is zero.
		/// </summary>
		public int mercenaryReturnGoldByTime(DateTime nowTime) {
			return Convert.ToInt32 (GameDefinitions.Instance.MERCENARY_BONUS_PER_SECOND * getMercenaryKeepTime (nowTime).TotalSeconds);
		}

		/// <summary>
		/// Adds the stored mercenaryGoldValue to the gold earned over time.
		/// </summary>
		public int totalMercenaryReturnGold(DateTime nowTime) {
			if (isMercenary)
				return mercenaryReturnGoldByTime (nowTime) + mercenaryGoldValue;
			else
				return 0;
		}

		/// <summary>
		/// Uses the price row for the current star, while getAccumulatingSoulgems uses the hero's
		/// startingStar instead.
		/// </summary>
		public int getHeroFirstSummonSoulGemAmount() {
			return starPriceEntity.summonPrice;
		}


		/// <summary>
		/// Once a total is cached, it is returned as is, whatever playerData or isForRealPVP are
		/// passed, until forceRefresh is true. Each rebuild starts from a new HeroTotalAttribute,
		/// and the sources below are added in order.
		/// </summary>
		public HeroTotalAttribute getHeroAttributes(bool forceRefresh = false, PlayerData playerData = null, bool isForRealPVP = false) {
			if (_totalAttribute == null || forceRefresh) {
				_totalAttribute = new HeroTotalAttribute();

				if (starEntity != null) {
					if (isForRealPVP) {
						// In real PVP, each star attribute v becomes (v/avg)^power × avg, where
						// avg is the mean of all star attributes divided by the hero-type factor.
						// With values 100 and 400, factor 1 and power 0.5, avg is 250, so 100
						// becomes about 158.1 and 400 about 316.2. The result is multiplied by the
						// level base when one exists for that type.
						float averageAttribute = starEntity.levelAttribute.Values.Average()
							/ GameDefinitions.Instance.GetRealPVPHeroAttributeTypeFator(heroExcelEntity.heroType);
						foreach (KeyValuePair<AttributeType,float> attrPair in starEntity.levelAttribute) {
							if (levelData.heroLevelData.heroLevelAttributeBase.ContainsKey(attrPair.Key)) {
								float pvpheroAttribute = (float)Math.Pow(1.0f * attrPair.Value / averageAttribute,
									GameDefinitions.Instance.REALPVP_HERO_ATTRIBUTE_POWER_FACTOR) * averageAttribute;
								HeroSingleAttribute singleAttr = new HeroSingleAttribute();
								singleAttr.attributeType = attrPair.Key;
								singleAttr.valueFromHeroLevel = pvpheroAttribute
									* levelData.heroLevelData.heroLevelAttributeBase[attrPair.Key];
								_totalAttribute.plusSingleAttr(singleAttr);
							} else {
								float pvpheroAttribute = (float)Math.Pow(1.0f * attrPair.Value / averageAttribute,
									GameDefinitions.Instance.REALPVP_HERO_ATTRIBUTE_POWER_FACTOR) * averageAttribute;
								HeroSingleAttribute singleAttr = new HeroSingleAttribute();
								singleAttr.attributeType = attrPair.Key;
								singleAttr.valueFromHeroLevel = pvpheroAttribute;
								_totalAttribute.plusSingleAttr(singleAttr);
							}
						}
					} else {
						// A star attribute is multiplied by the level base for the same type;
						// types with no level base add the raw star value.
						foreach (KeyValuePair<AttributeType, float> attrPair in starEntity.levelAttribute) {
							if (levelData.heroLevelData.heroLevelAttributeBase.ContainsKey(attrPair.Key))
							{
								HeroSingleAttribute singleAttr = new HeroSingleAttribute();
								singleAttr.attributeType = attrPair.Key;
								singleAttr.valueFromHeroLevel = attrPair.Value * levelData.heroLevelData.heroLevelAttributeBase[attrPair.Key];
								_totalAttribute.plusSingleAttr(singleAttr);
							}
							else
							{
								HeroSingleAttribute singleAttr = new HeroSingleAttribute();
								singleAttr.attributeType = attrPair.Key;
								singleAttr.valueFromHeroLevel = attrPair.Value;
								_totalAttribute.plusSingleAttr(singleAttr);
							}
						}
					}
				}

				//base on past equip
				for (int rankIndex = 1; rankIndex <  rank; rankIndex++) {
					// Covers every rank below the current one; at rank 3 that means ranks 1 and 2.
					// Every item in each of those equipLists adds baseValue × 0.01 as
					// multiFromPastEquip, whether or not it was equipped. This local rankEntity
					// hides the property of the same name.
					HeroRankExcelEntity rankEntity = HeroRankExcelManager.Instance.getHeroRankEntity(heroId, rankIndex);
					if (rankEntity != null) {
						foreach (int itemId in rankEntity.equipList) {
							// Built only to reach the item's excelData; the count and enchant
							// passed here play no part in the sum.
							ItemDBEntity equipItem = new ItemDBEntity(itemId, 1, 0);
							foreach (ItemAttribute tempAttr in equipItem.excelData.itemAttributes.Values) {
								HeroSingleAttribute singleAttr = new HeroSingleAttribute();
								singleAttr.attributeType = tempAttr.attributeType;
								singleAttr.multiFromPastEquip = tempAttr.baseValue * 0.01f;
								_totalAttribute.plusSingleAttr(singleAttr);
							}
						}
					}
				}

				//base on current equip
				foreach (ItemDBEntity equipItem in equipItemDict.Values) {
					// Only slots with enchant 0 or more count, and the enchant level does nothing
					// beyond that check; each attribute adds baseValue × 0.01 as
					// multiFromCurrentEquip.
					if (equipItem.enchantValue >= 0) {
						foreach (ItemAttribute tempAttr in equipItem.excelData.itemAttributes.Values) {
							HeroSingleAttribute singleAttr = new HeroSingleAttribute();
							singleAttr.attributeType = tempAttr.attributeType;
							singleAttr.multiFromCurrentEquip = tempAttr.baseValue* 0.01f;
							_totalAttribute.plusSingleAttr(singleAttr);
						}
					}
				}

				// The guild bonus is added only when playerData is given and the player's guild
				// position compares above Elder. getFightPower never passes playerData, so a
				// refresh made from there leaves the guild bonus out.
				if (playerData != null 
					&& playerData.guildContainer.guildData != null && playerData.guildContainer.guildBuildings != null 
					&& playerData.guildContainer.selfData != null && playerData.guildContainer.selfData.guildPosition > GuildPositionType.Elder) {
					// Enum.IsDefined matches the name with exact case, so it limits which strings
					// reach the case-insensitive Enum.Parse.
					foreach (GuildBuildingDBEntity building in playerData.guildContainer.guildBuildings)
					{
						GuildBuildingExcelEntity excelEntity = DataWithIDManager<GuildBuildingExcelEntity, int>.Instance.GetDataByID(building.buildingId);
						if (Enum.IsDefined(typeof(AttributeType), excelEntity.attribute))
						{
							AttributeType attributeType = (AttributeType)Enum.Parse(typeof(AttributeType), excelEntity.attribute, true);
							if (_totalAttribute.attributes.ContainsKey(attributeType))
							{
								HeroSingleAttribute attribute = _totalAttribute.attributes[attributeType];
								// Zeroing first makes totalValue exclude any earlier guild bonus,
								// so the bonus is total × attributeBonus × 0.001; a total of 2000
								// with attributeBonus 50 gives 100. When two buildings share an
								// attribute, the later one in the list overwrites the earlier.
								// Awaken, enchant and sigil sources are added after this step, so
								// they are not in the total the bonus is based on.
								attribute.valueFromGuildBuilding = 0;
								float totalValue = attribute.totalValue;
								attribute.valueFromGuildBuilding = totalValue * building.levelData.buildingLevelData.attributeBonus * 0.001f;
							}
						}
					}
				}
            if (awakenDic != null)
            {
                foreach (KeyValuePair<int, HeroAwakenEquipDBEntity> pair in awakenDic)
                {
                    // The row is taken by heroId and the entry's own tier, not from awakenTier.
                    HeroAwakenExcelEntity heroAwakenExcelEntity = HeroAwakenExcelManager.Instance.heroAwakenTable[heroId][pair.Value.tier];
                    foreach (KeyValuePair<AttributeType, float> attrPair in heroAwakenExcelEntity.awakenAttribute)
                    {
                        HeroSingleAttribute singleAttr = new HeroSingleAttribute();
                        singleAttr.attributeType = attrPair.Key;
                        // Raises the row's factor to the entry's totalLevel; 1.02 at totalLevel 5
                        // gives about 1.104.
                        singleAttr.multiFromAwaken = (float)(Math.Pow(attrPair.Value, pair.Value.totalLevel));
                        _totalAttribute.plusSingleAttr(singleAttr);
                    }
                }
            }

            if (enchantDic != null)
            {
                foreach (KeyValuePair<int, HeroEnchantData> pair in enchantDic)
                {
                    foreach (KeyValuePair<AttributeType, EnchantDBEntity> attrPair in pair.Value.attributeDic)
                    {
                        HeroSingleAttribute singleAttr = new HeroSingleAttribute();
                        singleAttr.attributeType = attrPair.Key;
                        // Stored as a factor, so a param of 0.15 becomes 1.15.
                        singleAttr.multiFromHeroEnchant = attrPair.Value.param + 1;
                        _totalAttribute.plusSingleAttr(singleAttr);
                    }
                }
            }

            if (sigilDic != null) {
                foreach (KeyValuePair<string, SigilDBEntity> pair in sigilDic)
                {
                    // Each sigil adds its own attribute list. Its category attribute is added as
                    // well only when isCategoryActive reports the category active for this hero.
                    foreach(HeroSingleAttribute attribute in pair.Value.GetAttributeList(true)) {
                        _totalAttribute.plusSingleAttr(attribute);
                    }
                    if (pair.Value.isCategoryActive(this)) {
                        _totalAttribute.plusSingleAttr(pair.Value.categoryExcel.GetAttribute(true));
                    }
                }
            }
        }
				return _totalAttribute;
		}

		/// <summary>
		/// Calls getHeroAttributes with only forceRefresh, so a refresh from here uses non-PVP
		/// values. A total with fewer than six attribute types scores 0.
		/// </summary>
		public int getFightPower(PlayerData playerData, bool forceRefresh = false) {
			float battlepower = 0;
			SortedDictionary<AttributeType, HeroSingleAttribute> attributeList = getHeroAttributes(forceRefresh).attributes;
			if (attributeList.Count < 6)
			{
				return 0;
			}

			//base attributes (no multi at all)
			if (attributeList.ContainsKey(AttributeType.Life))
			{
				battlepower += attributeList[AttributeType.Life].totalValue / 15;
			}

			if (attributeList.ContainsKey(AttributeType.Atk))
			{
				battlepower += attributeList[AttributeType.Atk].totalValue;
			}

			if (attributeList.ContainsKey(AttributeType.Def))
			{
				battlepower += attributeList[AttributeType.Def].totalValue;
			}

			if (attributeList.ContainsKey(AttributeType.Agi))
			{
				battlepower += attributeList[AttributeType.Agi].totalValue;
			}

			if (attributeList.ContainsKey(AttributeType.Dex))
			{
				battlepower += attributeList[AttributeType.Dex].totalValue;
			}

			if (attributeList.ContainsKey(AttributeType.Res))
			{
				battlepower += attributeList[AttributeType.Res].totalValue;
			}

			// The sum is Life/15 plus Atk, Def, Agi, Dex and Res, and the per-attribute mean is
			// that sum / 6. Each skill above level 0 adds mean × 1.7^(level−1), then the total
			// goes through (log base 1.07)³ / 1000. For example, Life 1500 with the other five at
			// 100 each sums to 600, giving a mean of 100. One level-2 skill adds 170, making 770,
			// and log₁.₀₇(770) ≈ 98.2, which cubed and divided by 1000 is about 948.
			float singleAttributeValue = battlepower / 6.0f;

			// With playerData, skills come from the current awaken list and missing entries are
			// created. Without it, every stored skillDict entry counts, even ones not in that
			// list.
			if (playerData != null) {
				List<HeroSkillDBEntity> skillList = getAllSkills(playerData);
				foreach (HeroSkillDBEntity skillEntity in skillList) {
					if (skillEntity.level > 0) {
						battlepower += (singleAttributeValue * (float)Math.Pow(1.7, skillEntity.level - 1));
					}
				}
			} else {
				foreach (HeroSkillDBEntity skillEntity in skillDict.Values) {
					if (skillEntity.level > 0) {
						battlepower += (singleAttributeValue * (float)Math.Pow(1.7, skillEntity.level - 1));
					}
				}
			}


            //将战力值换算成以1.07为底的对数的3次方
            battlepower = (float)(Math.Pow(Math.Log(battlepower, 1.07),3) /1000);

			// Tank heroes are scaled down by 1.15 before rounding.
			if (heroExcelEntity.heroType == AttributeType.Tank)
				battlepower /= 1.15f;

			return (int)Math.Round(battlepower);
		}

		[NotMapped]
		public SingleHeroFightData farQuestFightData {
			// Returns a new object on each read, so changes to it are not saved back unless it is
			// assigned.
			get {
				SingleHeroFightData fightData = new SingleHeroFightData();
				fightData.heroId = heroId;
				fightData.lifePercentage = farQuestLifePercentage;
				fightData.manaPercentage = farQuestManaPercentage;
				return fightData;
			}
			set {
				// Ignores null and data whose heroId belongs to another hero.
				if (value != null && heroId == value.heroId) {
					farQuestLifePercentage = value.lifePercentage;
					farQuestManaPercentage = value.manaPercentage;
				}
			}
		}

		/// <summary>
		/// The format is like "id:12,lv:30,star:4,rank:3,equip:0042,skill:21". Each equip digit is
		/// enchant+1, so an empty slot shows 0, and skill levels are joined with no separator.
		/// </summary>
		public override string ToString() {
			string output = string.Empty;
			string equipString = string.Empty;
			foreach (ItemDBEntity tempItem in equipItemDict.Values) {
				equipString += (tempItem.enchantValue + 1);
			}

			string skillString = string.Empty;
			foreach (HeroSkillDBEntity tempSkill in skillDict.Values) {
				skillString += tempSkill.level;
			}

			output = "id:" + heroId + ",lv:" + levelData.level + ",star:" + star + ",rank:" + rank + ",equip:" + equipString + ",skill:" + skillString;
			return output;
		}

		/// <summary>
		/// Splits on ',' and then ':'. Unknown keys, equip and skill are ignored, and a bad number
		/// throws from Int32.Parse. "lv" is written onto the levelData looked up for exp 0; exp
		/// itself is not set.
		/// </summary>
		public static HeroDBEntity GetHeroFromString(string input) {
			HeroDBEntity outputHero = new HeroDBEntity ();
			string[] slotStringArray = input.Split (new char[]{ ',' });
			foreach (string slotString in slotStringArray) {
				string[] singleString = slotString.Split (new char[]{ ':' });
				string variableString = singleString[0];
				switch (variableString) {
				case "id":
					outputHero.heroId = Int32.Parse (singleString [1]);
					break;
				case "lv":
					outputHero.levelData.level = Int32.Parse (singleString [1]);
					break;
				case "star":
					outputHero.star = Int32.Parse (singleString [1]);
					break;
				case "rank":
					outputHero.rank = Int32.Parse (singleString [1]);
					break;
				case "equip":
					break;
				case "skill":
					break;
				}
			}
			return outputHero;
		}



		/// <summary>
		/// Unknown sort types fall back to ascending heroId, the same as HeroSort_ById.
		/// </summary>
		public int CompareTo(PlayerData playerData, HeroDBEntity y, HeroSortingType sortingType)
		{
			if (sortingType == HeroSortingType.HeroSort_ById) {
				return heroId.CompareTo (y.heroId);
			} else if (sortingType == HeroSortingType.HeroSort_ByLevel) {
				return CompareToByLevel(playerData, y);
			} else if (sortingType == HeroSortingType.HeroSort_ByFightPower) {
				return CompareToByFightPower(playerData, y);
			} else if (sortingType == HeroSortingType.HeroSort_ByRarity) {
				return CompareToByRarity(playerData, y);
			} else {
				return heroId.CompareTo (y.heroId);
			}
		}

		/// <summary>
		/// Negating each comparison makes every key descending, with heroId ascending as the final
		/// tie-break. With a playerData, getFightPower calls getAllSkills, which can add skill
		/// entries to both heroes.
		/// </summary>
		public int CompareToByLevel(PlayerData playerData, HeroDBEntity y)
		{
			//Level
			int tempEval = levelData.level.CompareTo(y.levelData.level);
			if (tempEval != 0)
				return -1 * tempEval;
			//Tier
			tempEval = rank.CompareTo(y.rank);
			if (tempEval != 0)
				return -1 * tempEval;
			//Star TierID
			tempEval = star.CompareTo(y.star);
			if (tempEval != 0)
				return -1 * tempEval;
			//FightPower
			tempEval = getFightPower(playerData).CompareTo(y.getFightPower(playerData));
			if (tempEval != 0)
				return -1 * tempEval;
			//HeroId
			return heroId.CompareTo(y.heroId);
		}

		/// <summary>
		/// Orders by fight power, level, rarity, rank and star, all descending, with heroId
		/// ascending as the final tie-break.
		/// </summary>
		public int CompareToByFightPower(PlayerData playerData, HeroDBEntity y)
		{
			//FightPower
			int tempEval = getFightPower(playerData).CompareTo(y.getFightPower(playerData));
			if (tempEval != 0)
				return -1 * tempEval;
			//Level
			tempEval = levelData.level.CompareTo(y.levelData.level);
			if (tempEval != 0)
				return -1 * tempEval;
			//Rarity
			tempEval = heroExcelEntity.heroRarity.CompareTo(y.heroExcelEntity.heroRarity);
			if (tempEval != 0)
				return -1 * tempEval;
			//Tier
			tempEval = rank.CompareTo(y.rank);
			if (tempEval != 0)
				return -1 * tempEval;
			//Star TierID
			tempEval = star.CompareTo(y.star);
			if (tempEval != 0)
				return -1 * tempEval;
			//FightPower
			tempEval = getFightPower(playerData).CompareTo(y.getFightPower(playerData));
			if (tempEval != 0)
				return -1 * tempEval;
			//HeroId
			return heroId.CompareTo(y.heroId);
		}

		/// <summary>
		/// Orders by rarity first, then level, fight power, rank and star, all descending, with
		/// heroId ascending last.
		/// </summary>
		public int CompareToByRarity(PlayerData playerData, HeroDBEntity y)
		{
			//Rarity
			int tempEval = heroExcelEntity.heroRarity.CompareTo(y.heroExcelEntity.heroRarity);
			if (tempEval != 0)
				return -1 * tempEval;
			//Level
			tempEval = levelData.level.CompareTo(y.levelData.level);
			if (tempEval != 0)
				return -1 * tempEval;
			//FightPower
			tempEval = getFightPower(playerData).CompareTo(y.getFightPower(playerData));
			if (tempEval != 0)
				return -1 * tempEval;
			//Tier
			tempEval = rank.CompareTo(y.rank);
			if (tempEval != 0)
				return -1 * tempEval;
			//Star TierID
			tempEval = star.CompareTo(y.star);
			if (tempEval != 0)
				return -1 * tempEval;
			//FightPower
			tempEval = getFightPower(playerData).CompareTo(y.getFightPower(playerData));
			if (tempEval != 0)
				return -1 * tempEval;
			//HeroId
			return heroId.CompareTo(y.heroId);
		}

		public static int HeroSequenceSort(HeroDBEntity x, HeroDBEntity y)
		{
			return HeroSequenceSort (x, y, false);
		}

		public static int HeroSequenceSortInverse(HeroDBEntity x, HeroDBEntity y)
		{
			return HeroSequenceSort (x, y, true);
		}

		private static int HeroSequenceSort(HeroDBEntity x, HeroDBEntity y, bool isInverse)
		{
			HeroExcelEntity xExcel = x.heroExcelEntity;
			HeroExcelEntity yExcel = y.heroExcelEntity;
			// The key is teamPosition plus 0.0001 × id; position 2 with id 15 gives 2.0015.
			// Position stays the main key only while ids stay below 10000.
			float xSortingFactor = xExcel.teamPosition + 0.0001f * xExcel.id;
			float ySortingFactor = yExcel.teamPosition + 0.0001f * yExcel.id;
			if (isInverse)
			{
				return xSortingFactor.CompareTo(ySortingFactor);
			}
			else
			{
				// The default order is descending, because y is compared to x; the inverse form
				// compares x to y for ascending order.
				return ySortingFactor.CompareTo(xSortingFactor);
			}
		}

		public string getLeaderBoardData() {
			// Writes levelData.totalExp rather than the exp field, for example "12:3:4:15000:2".
			// absordLeaderboardData reads the fields back in this same order.
			return heroId + ":" + rank + ":" + star + ":" + levelData.totalExp + ":" + awakenTier;
		}

		public void absordLeaderboardData(string data) {
			// Fields are assigned one at a time and errors are swallowed, so a short string like
			// "12:3" sets heroId and rank, then stops silently.
			try {
				string[] leaderboardString = data.Split(new char[] { ':' });
				heroId = int.Parse(leaderboardString[0]);
				rank = int.Parse(leaderboardString[1]);
				star = int.Parse(leaderboardString[2]);
				exp = int.Parse(leaderboardString[3]);
				awakenTier = int.Parse(leaderboardString[4]);
			} catch(Exception) {
				
			}
		}

		public int getAccumulatingSoulgems() {
			int firstPrice = 0;
			// Takes the summon price at startingStar, then adds addStarPrice for each star from
			// startingStar up to star − 1. With startingStar 2 and star 4, that is summon(2) +
			// add(2) + add(3).
			HeroStarPriceExcelEntity startingStarSoulGemPrice = HeroStarPriceExcelManager.Instance.GetDataByID(heroExcelEntity.startingStar);
			{
				firstPrice += startingStarSoulGemPrice.summonPrice;
			}

			int addStarPrice = 0;
			for (int starIndex = heroExcelEntity.startingStar; starIndex < star; starIndex++) {
				HeroStarPriceExcelEntity starSoulGemPrice = HeroStarPriceExcelManager.Instance.GetDataByID(starIndex);
				addStarPrice += starSoulGemPrice.addStarPrice;
			}
			return firstPrice + addStarPrice;
		}


        public HeroDBEntity Clone() {
			MemoryStream ms = new MemoryStream();
			// A protobuf round trip, so only ProtoMember members are copied. The cached rows and
			// _totalAttribute start empty in the copy and are looked up again on first use.
			Serializer.Serialize(ms, this);
			string output = Convert.ToBase64String(ms.ToArray());
			byte[] outputData = Convert.FromBase64String(output);
			ms = new MemoryStream(outputData);
			HeroDBEntity outputEntity = Serializer.Deserialize<HeroDBEntity>(ms);
			return outputEntity;
		}

		public HeroDBEntity GetRealPVPHeroData()
		{
			HeroDBEntity outputHeroEntity = new HeroDBEntity();
			outputHeroEntity.heroId = heroId;
			int exp = 1;
			// This value is the level-table row id, not an experience amount. Rarities not listed
			// here use row 1.
			switch(heroExcelEntity.heroRarity) {
				case HeroRarity.N:
				exp = 60;
				break;
				case HeroRarity.R:
				exp = 57;
				break;
				case HeroRarity.SR:
				exp = 54;
				break;
				case HeroRarity.UR:
				exp = 48;
				break;
			}

			HeroLevelExcelEntity levelEntity = HeroLevelExcelManager.Instance.GetDataByID(exp);

			outputHeroEntity.exp = levelEntity.totalExp;

			// Rank, awakening and skill levels are fixed values and do not come from this hero;
			// star is copied but capped at the real-PVP maximum.
			outputHeroEntity.rank = 5;

			outputHeroEntity.star = Math.Min(star, GameDefinitions.Instance.REALPVP_MAX_HERO_STAR);

			outputHeroEntity.awakenTier = 2;
			outputHeroEntity.awakenDic = new Dictionary<int, HeroAwakenEquipDBEntity>();
			{
				HeroAwakenEquipDBEntity awake0 = new HeroAwakenEquipDBEntity();
				awake0.Level = 0;
				awake0.rank = 10;
				awake0.tier = 1;

				HeroAwakenEquipDBEntity awake1 = new HeroAwakenEquipDBEntity();
				awake1.Level = 0;
				awake1.rank = 10;
				awake1.tier = 2;

			
				outputHeroEntity.awakenDic.Add(1, awake0);
				outputHeroEntity.awakenDic.Add(2, awake1);
			}

			outputHeroEntity.skillDict = new Dictionary<int, HeroSkillDBEntity>();

			// Uses the copy's own awaken row for tier 2, and every skill in it is set to level 8.
			// These entries carry only skillId and level.
			foreach(HeroSkillExcelEntity tempEntity in outputHeroEntity.heroAwakenExcelEntity.skillEntityList) {
				HeroSkillDBEntity outputEntity = new HeroSkillDBEntity();
				outputEntity.skillId = tempEntity.id;
				outputEntity.level = 8;
				outputHeroEntity.skillDict.Add(outputEntity.skillId, outputEntity);
			}

			// The new dictionary holds the same SigilDBEntity objects as this hero, so changes to
			// a sigil affect both heroes.
			outputHeroEntity.sigilDic = new Dictionary<string, SigilDBEntity>(sigilDic);


			return outputHeroEntity;
		}
	}
}
