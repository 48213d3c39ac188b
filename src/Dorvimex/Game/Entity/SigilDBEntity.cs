/*
 * Holds one sigil row owned by a player and optionally attached to a hero, mapped to the "sigil"
 * table and serialised with ProtoBuf. Each stored key (star, mainType, rank, prefix, category,
 * position) has a config row that is looked up on first read, cached in a private field, and
 * cleared whenever that key is set. Sub-attribute rolls are stored as one string, parsed into a
 * dictionary when first read, and written back to the string whenever the dictionary is assigned.
 * The rolling constructor, RankUp and GenerateSubType change the sigil, and UpdateSellPrice is
 * called after each change so that sellPrice stays in step. The rest builds names, attribute
 * lists, search strings and sort keys from this data.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using ProtoBuf;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    [ProtoContract()]
    [Table("sigil")]
    public class SigilDBEntity
    {
        /// <summary>
        /// Cached config rows. Each is filled on first read of its matching property and reset to
        /// null by the setter of the key it depends on; NotMapped keeps them out of the table.
        /// </summary>
        [NotMapped]
        private SigilStarExcelEntity _starExcel = null;
        [NotMapped]
        private SigilMainTypeExcelEntity _mainTypeExcel = null;
        [NotMapped]
        private int _rank = 0;
        [NotMapped]
        private SigilRankExcelEntity _rankExcel = null;
        [NotMapped]
        private SigilPrefixExcelEntity _prefixExcel = null;
        [NotMapped]
        private SigilCategoryExcelEntity _categoryExcel = null;
        [NotMapped]
        private SigilPositionExcelEntity _positionExcel = null;
        /// <summary>
        /// Parsed form of subValueString. Null means it has not been parsed yet, so the next read
        /// of subValueDic rebuilds it from the string.
        /// </summary>
        [NotMapped]
        private Dictionary<string, List<float>> _subValueDic = null;
        /// <summary>
        /// Depends on the number of sub types, so the subValueDic setter clears it rather than a
        /// key setter.
        /// </summary>
        [NotMapped]
        private SigilRarityExcelEntity _rarityExcel = null;

        /// <summary>
        /// Backing values for the mapped keys. star starts at 1, so starExcel looks up row 1 on an
        /// empty instance.
        /// </summary>
        [NotMapped]
        private int _star = 1;
        [NotMapped]
        private string _mainType = string.Empty;
        [NotMapped]
        private string _prefix = string.Empty;
        [NotMapped]
        private string _category = string.Empty;
        [NotMapped]
        private string _position = string.Empty;

        public SigilDBEntity()
        {

        }

        /// <summary>
        /// Rolls a new sigil. The rarity is the index of the bucket that a random point in [0, sum
        /// of rarityChance) falls into. For example, with chances [50,30,20] and a roll of 65, the
        /// first bucket fails (65 ≥ 50, count 50, rarity 1) and the second passes (65 &lt; 80), so
        /// rarity is 1.
        /// </summary>
        public SigilDBEntity(int playerKey, int star, List<string> availableCat = null, List<string> availablePos = null, List<string> avaiablePrefix = null)
        {
            this.playerKey = playerKey;
            // Star must be set before anything else, because starExcel and later each sub-value
            // roll index by star - 1.
            this.star = star;

            var chanceTotal = starExcel.rarityChance.Sum();
            var chanceRandom = (float)RandomGenerator.Instance.NextDouble() * chanceTotal;
            var chanceCount = 0f;
            var rarity = 0;
            foreach (var chance in starExcel.rarityChance)
            {
                if (chanceRandom < chance + chanceCount)
                {
                    break;
                }
                else
                {
                    chanceCount += chance;
                    rarity += 1;
                }
            }
            // Records how many sub types the sigil started with. GenerateSubType compares later
            // roll counts against this value.
            originRarity = rarity;

            for (var i = 0; i < rarity; i++)
            {
                // Forcing a new sub type each time gives rarity distinct keys. Dictionary.Add in
                // GenerateSubType throws if an id that is already present gets picked.
                GenerateSubType(true);
            }
            //不能由cat推pos，因為可能出現引用vs換baby的情況
            category = SigilCategoryExcelManager.Instance.GetRandomCategory(availableCat).id;
            position = SigilPositionExcelManager.Instance.GetRandomPosition(availablePos).id;
            // The main type is picked for the chosen position, so position has to be assigned
            // first.
            mainType = SigilMainTypeExcelManager.Instance.GetRandomMainType(position).id;
            prefix = SigilPrefixExcelManager.Instance.GetRandomPrefix(avaiablePrefix).id;
            // prefix is set first, so prefixExcel resolves the new row when the value is rolled.
            prefixValue = prefixExcel.GetPrefixValue();

            // Runs last because the price reads every config row, including rarityExcel, which
            // depends on the sub types added above.
            UpdateSellPrice();
        }

        [Key()]
        [ProtoMember(10)]
        public int sigilKey { get; set; }
        [ForeignKey("playerKey")]
        public PlayerDBEntity playerDBEntity { get; set; }
        [ProtoMember(20)]
        public int? playerKey { get; set; }

        [Required]
        [ProtoMember(30)]
        public int star
        {
            get
            {
                return _star;
            }
            set
            {
                _star = value;
                _starExcel = null;
            }
        }
        [NotMapped]
        public SigilStarExcelEntity starExcel
        {
            get
            {
                if (_starExcel == null)
                {
                    _starExcel = DataWithIDManager<SigilStarExcelEntity, int>.Instance.GetDataByID(star);
                }
                return _starExcel;
            }
        }

        [Required]
        [ProtoMember(40)]
        public string mainType
        {
            get
            {
                return _mainType;
            }
            set
            {
                _mainType = value;
                _mainTypeExcel = null;
            }
        }
        [NotMapped]
        public SigilMainTypeExcelEntity mainTypeExcel
        {
            get
            {
                if (_mainTypeExcel == null)
                {
                    _mainTypeExcel = SigilMainTypeExcelManager.Instance.GetDataByID(mainType);
                }
                return _mainTypeExcel;
            }
        }

        /// <summary>
        /// Format written by the subValueDic setter: entries joined by ';', each entry an id
        /// followed by ':' and each value, e.g. "a:1.5:2;b:3".
        /// </summary>
        [ProtoMember(50)]
        public string subValueString { get; set; }

        /// <summary>
        /// Starts at 0 on a new sigil, so rankExcel looks up row 0 until the first RankUp.
        /// </summary>
        [Required]
        [ProtoMember(60)]
        public int rank
        {
            get
            {
                return _rank;
            }
            set
            {
                _rank = value;
                _rankExcel = null;
            }
        }
        [NotMapped]
        public SigilRankExcelEntity rankExcel
        {
            get
            {
                if (_rankExcel == null)
                {
                    _rankExcel = DataWithIDManager<SigilRankExcelEntity, int>.Instance.GetDataByID(rank);
                }
                return _rankExcel;
            }
        }

        [ProtoMember(70)]
        [Required]
        public string prefix
        {
            get
            {
                return _prefix;
            }
            set
            {
                _prefix = value;
                _prefixExcel = null;
            }
        }
        /// <summary>
        /// Rolled once from the prefix row at creation and stored, so later reads do not reroll it.
        /// </summary>
        [ProtoMember(75)]
        public float prefixValue { get; set; }
        [NotMapped]
        public SigilPrefixExcelEntity prefixExcel
        {
            get
            {
                if (_prefixExcel == null)
                {
                    _prefixExcel = SigilPrefixExcelManager.Instance.GetDataByID(prefix);
                }
                return _prefixExcel;
            }
        }

        [Required]
        [ProtoMember(80)]
        public string category
        {
            get
            {
                return _category;
            }
            set
            {
                _category = value;
                _categoryExcel = null;
            }
        }
        [NotMapped]
        public SigilCategoryExcelEntity categoryExcel
        {
            get
            {
                if (_categoryExcel == null)
                {
                    _categoryExcel = SigilCategoryExcelManager.Instance.GetDataByID(category);
                }
                return _categoryExcel;
            }
        }

        [ProtoMember(90)]
        [Required]
        public string position
        {
            get
            {
                return _position;
            }
            set
            {
                _position = value;
                _positionExcel = null;
            }
        }
        [NotMapped]
        public SigilPositionExcelEntity positionExcel
        {
            get
            {
                if (_positionExcel == null)
                {
                    _positionExcel = SigilPositionExcelManager.Instance.GetDataByID(position);
                }
                return _positionExcel;
            }
        }

        [ForeignKey("heroKey")]
        public HeroDBEntity heroDBEntity { get; set; }
        /// <summary>
        /// A non-null value marks the sigil as attached to a hero; GetSortingValueList sorts on
        /// this.
        /// </summary>
        [ProtoMember(100)]
        public int? heroKey { get; set; }

        [ProtoMember(110)]
        public int sellPrice { get; set; }

        [ProtoMember(120)]
        public int originRarity { get; set; }

		[ProtoMember(130)]
		public bool isFavorite{ get; set; }

        [NotMapped]
        public Dictionary<string, List<float>> subValueDic
        {
            get
            {
                if (_subValueDic == null)
                {
                    _subValueDic = new Dictionary<string, List<float>>();
                    // Null or empty text yields an empty dictionary, which makes Rarity 0.
                    if (subValueString != null && subValueString != string.Empty)
                    {
                        var subValueList = subValueString.Split(';');
                        foreach (var subValueEntityString in subValueList)
                        {
                            var subValueEntityList = subValueEntityString.Split(':');
                            // When an id appears more than once in the string, only its first
                            // entry is kept.
                            if (!_subValueDic.ContainsKey(subValueEntityList[0]))
                            {
                                _subValueDic.Add(subValueEntityList[0], new List<float>());
                                for (var i = 1; i < subValueEntityList.Length; i++)
                                {
                                    // Convert.ToSingle uses the current culture, as does the float
                                    // concatenation in the setter, so the text round-trips only
                                    // under the same culture.
                                    _subValueDic[subValueEntityList[0]].Add(Convert.ToSingle(subValueEntityList[i]));
                                }
                            }
                        }
                    }
                }
                return _subValueDic;
            }
            // Assigning null stores an empty string, and the next read parses that into a new
            // empty dictionary.
            set
            {
                _subValueDic = value;
                subValueString = string.Empty;
                if (_subValueDic != null)
                {
                    foreach (var subValue in _subValueDic)
                    {
                        if (subValueString != string.Empty)
                        {
                            subValueString += ";";
                        }
                        subValueString += subValue.Key;
                        foreach (var subItemValue in subValue.Value)
                        {
                            subValueString += ":" + subItemValue;
                        }
                    }
                }
                // Rarity is the key count, so any new dictionary can change which rarity row
                // applies.
                _rarityExcel = null;
            }
        }
        /// <summary>
        /// Counts distinct sub types, not originRarity, so it grows when a rank-up adds a new sub
        /// type.
        /// </summary>
        [NotMapped]
        public int Rarity
        {
            get
            {
                return subValueDic.Count;
            }
        }

        [NotMapped]
        public SigilRarityExcelEntity rarityExcel
        {
            get
            {
                if (_rarityExcel == null)
                {
                    _rarityExcel = DataWithIDManager<SigilRarityExcelEntity, int>.Instance.GetDataByID(Rarity);
                }
                return _rarityExcel;
            }
        }

        /// <summary>
        /// Builds text such as "+3 &lt;prefix name&gt; &lt;category name&gt;(&lt;position
        /// id&gt;)-&lt;rarity name&gt;". The rank part appears only above 0 and the prefix only
        /// when it has an effect. The result is then passed to string.Format with the rarity's
        /// color tag.
        /// </summary>
        [NotMapped]
        public string GetName
        {
            get
            {
                var n = string.Empty;
                if (rank > 0)
                {
                    n += "+" + rank + " ";
                }
                if (prefixExcel.effectAttribute != AttributeType.None)
                {
                    n += prefixExcel.getName + " ";
                }
                n += categoryExcel.getName + "(" + positionExcel.id + ")-" + rarityExcel.getName;

                var tag = rarityExcel.nameColorTag;
                return string.Format(tag, n);
            }
        }

        public void UpdateSellPrice()
        {
            // The base price is the rounded product of six sellRate factors from the star, rarity,
            // main type, position, category and prefix rows.
            sellPrice = (int)Math.Round(starExcel.sellRate * rarityExcel.sellRate * mainTypeExcel.sellRate * positionExcel.sellRate * categoryExcel.sellRate * prefixExcel.sellRate);
            float consumeAmount = 0f;
            // Adds the expected cost of the ranks gained. Each rank's requirement for this star,
            // scaled by 100/successChance, accounts for failed attempts. For example, a
            // requirement of 10 at 50% counts as 20. The total is then scaled by the current
            // rank's sellLoseRate.
            for (var i = 1; i <= rank; i++)
            {
                var re = DataWithIDManager<SigilRankExcelEntity, int>.Instance.GetDataByID(i);
                var consume = re.requireList[star - 1];
                consumeAmount += 100f * consume / re.successChance;
            }
            sellPrice += (int)Math.Round(consumeAmount * rankExcel.sellLoseRate);
        }

        /// <summary>
        /// A null result means no row exists for rank + 1, which CheckIsAbleToRankUp treats as the
        /// maximum rank.
        /// </summary>
        public SigilRankExcelEntity nextRankExcel
        {
            get
            {
                return DataWithIDManager<SigilRankExcelEntity, int>.Instance.GetDataByID(rank + 1);
            }
        }

        /// <summary>
        /// Only rolls the outcome and never changes rank. A roll of 0–99 below successChance
        /// succeeds, so at 70 the rolls 0–69 return Success and the rest return
        /// SuccessAndRankUpFailed.
        /// </summary>
        public GameOPResultCode CheckIsAbleToRankUp()
        {
            var resultCode = GameOPResultCode.Success;

            if (nextRankExcel == null)
            {
                resultCode = GameOPResultCode.SigilReachMaxRank;
            }
            else
            {
                var lotto = RandomGenerator.Instance.Next(0, 100);
                if (lotto < nextRankExcel.successChance)
                {
                    resultCode = GameOPResultCode.Success;
                }
                else
                {
                    resultCode = GameOPResultCode.SuccessAndRankUpFailed;
                }
            }

            return resultCode;
        }

        public void RankUp()
        {
            // Raises the rank without a roll. The setter clears rankExcel, so the next line reads
            // the new rank's row.
            rank += 1;

            if (rankExcel.isGenerateSubType)
            {
                GenerateSubType(false);
            }

            UpdateSellPrice();
        }

        /// <summary>
        /// A new sub type is added when forced, or when there are fewer than 4 types and the extra
        /// rolls beyond originRarity reach the type count. Otherwise one existing type gains a
        /// roll. For example, with originRarity 2 and two single rolls, 2 - 2 = 0 &lt; 2, so an
        /// existing type grows; once there are 4 rolls, 4 - 2 ≥ 2 allows a third type.
        /// </summary>
        public void GenerateSubType(bool forceNewSubType)
        {
            var subNum = subValueDic.Sum(k => k.Value.Count);
            if (forceNewSubType || ((subValueDic.Count < 4) && (subNum - originRarity >= subValueDic.Count)))
            {
                var onList = subValueDic.Keys.ToList();
                var subType = SigilSubTypeExcelManager.Instance.GetRandomSubType(onList, null);
                // The change is built on a copy and assigned through the setter, which rewrites
                // subValueString and clears rarityExcel. Editing the cached dictionary alone would
                // leave the stored string unchanged.
                var dicCopy = new Dictionary<string, List<float>>(subValueDic);
                var valuelist = new List<float>();
                // Each sub type keeps one value range per star, indexed from star 1 at position 0.
                valuelist.Add(subType.valueList[star - 1].GetRandomValue(subType.valueRatio));
                dicCopy.Add(subType.id, valuelist);
                subValueDic = dicCopy;
            }
            else
            {
                var onList = subValueDic.Keys.ToList();
                // The indexer below needs the returned id to be a key already present, or it
                // throws.
                var subType = SigilSubTypeExcelManager.Instance.GetRandomSubType(null, onList);
                var dicCopy = new Dictionary<string, List<float>>(subValueDic);
                dicCopy[subType.id].Add(subType.valueList[star - 1].GetRandomValue(subType.valueRatio));
                subValueDic = dicCopy;
            }
        }

        public List<HeroSingleAttribute> GetAttributeList(bool autoConvertBaseType = true)
        {
            var attrList = new List<HeroSingleAttribute>();

            //一定有主屬性
            attrList.Add(mainTypeExcel.GetAttribute(star, rank, autoConvertBaseType));

            //有，就加
            if (prefixExcel.effectAttribute != AttributeType.None)
            {
                attrList.Add(prefixExcel.GetAttribute(prefixValue, autoConvertBaseType));
            }

            //並聯多子屬性
            foreach (var subValue in subValueDic)
            {
                var subExcel = SigilSubTypeExcelManager.Instance.GetDataByID(subValue.Key);
                // All rolls of one sub type are summed into a single attribute.
                attrList.Add(subExcel.GetAttribute(subValue.Value.Sum(), autoConvertBaseType));
            }

            return attrList;
        }

        /// <summary>
        /// Among the hero's sigils of the same category, taken in dictionary order, only the first
        /// floor(count / needCount) * needCount are active. For example, with needCount 2 and 5
        /// sigils, the first 4 are active. A sigil not on the hero returns false.
        /// </summary>
        public bool isCategoryActive(HeroDBEntity heroData)
        {
            var heroCatList = heroData.sigilDic.Values.Where(s => s.category == this.category)
                                                      .ToList();
            var selfIndex = heroCatList.FindIndex(s => s.sigilKey == this.sigilKey);
            return selfIndex >= 0 && selfIndex < (Math.Floor(heroCatList.Count / (float)categoryExcel.needCount) * categoryExcel.needCount);
        }

        /// <summary>
        /// Returns the display name plus the names of every attribute that is not None, from the
        /// main type, prefix, sub types and category. The same name can appear more than once.
        /// </summary>
        public List<string> GetFilterSearchStringList()
        {
            var effectAttriList = new List<AttributeType>();
            effectAttriList.Add(mainTypeExcel.effectAttribute);
            effectAttriList.Add(prefixExcel.effectAttribute);
            foreach (var subValue in subValueDic)
            {
                var subExcel = SigilSubTypeExcelManager.Instance.GetDataByID(subValue.Key);
                effectAttriList.Add(subExcel.effectAttribute);
            }
            effectAttriList.Add(categoryExcel.effectAttribute);

            var searchStringList = new List<string>();
            searchStringList.Add(GetName);
            foreach (var attri in effectAttriList)
            {
                if (attri != AttributeType.None)
                {
                    var attrExcel = FightPowerExcelManager.Instance.GetDataByID(attri);
                    searchStringList.Add(attrExcel.getName);
                }
            }

            return searchStringList;
        }

        public List<object> GetSortingValueList(SigilSortingOrder sortingOrder, SigilSortingType sortingType)
        {
            //等價= 裝備順序，降，升
            var sortList = new List<object>();
            // The XOR flips the equip flag with the order, so attached sigils come first either
            // way. When decreasing, attached gets 1 and CompareTo negates the result. When
            // increasing, attached gets 0.
            sortList.Add(((heroKey != null) ^ (sortingOrder == SigilSortingOrder.SigilSorting_Decreasing)) ? 0 : 1);
            // Any other sortingType leaves only the equip key in the list.
            switch (sortingType)
            {
                case SigilSortingType.SigilSorting_Rank:
                    sortList.Add(rank);
                    sortList.Add(position);
                    sortList.Add(star);
                    sortList.Add(Rarity);
                    sortList.Add(category);
                    break;
                case SigilSortingType.SigilSorting_Position:
                    sortList.Add(position);
                    sortList.Add(rank);
                    sortList.Add(star);
                    sortList.Add(Rarity);
                    sortList.Add(category);
                    break;
                case SigilSortingType.SigilSorting_Star:
                    sortList.Add(star);
                    sortList.Add(rank);
                    sortList.Add(position);
                    sortList.Add(Rarity);
                    sortList.Add(category);
                    break;
                case SigilSortingType.SigilSorting_Rarity:
                    sortList.Add(Rarity);
                    sortList.Add(rank);
                    sortList.Add(position);
                    sortList.Add(star);
                    sortList.Add(category);
                    break;
                case SigilSortingType.SigilSorting_Category:
                    sortList.Add(category);
                    sortList.Add(rank);
                    sortList.Add(position);
                    sortList.Add(star);
                    sortList.Add(Rarity);
                    break;
                case SigilSortingType.SigilSorting_Key:
                    sortList.Add(sigilKey);
                    break;
            }
            return sortList;
        }

        /// <summary>
        /// Compares the two key lists element by element and returns the first non-zero result,
        /// negated for every order except Increasing. Both lists come from the same sortingType, so
        /// matching positions hold values of the same type.
        /// </summary>
        public int CompareTo(SigilSortingOrder sortingOrder, SigilSortingType sortingType, SigilDBEntity otherSigil)
        {
            var selfSortList = GetSortingValueList(sortingOrder, sortingType);
            var otherSortList = otherSigil.GetSortingValueList(sortingOrder, sortingType);
            for (var i = 0; i < selfSortList.Count; i++)
            {
                var diff = ((IComparable)selfSortList[i]).CompareTo(otherSortList[i]);
                if (diff != 0)
                {
                    return diff * (sortingOrder != SigilSortingOrder.SigilSorting_Increasing ? -1 : 1);
                }
            }
            return 0;
        }

        /// <summary>
        /// Copies every stored field except sigilKey and playerKey, and the key setters clear the
        /// cached rows.
        /// </summary>
        public void CopyData(SigilDBEntity otherSigil)
        {
            star = otherSigil.star;
            mainType = otherSigil.mainType;
            rank = otherSigil.rank;
            prefix = otherSigil.prefix;
            prefixValue = otherSigil.prefixValue;
            category = otherSigil.category;
            position = otherSigil.position;
            heroKey = otherSigil.heroKey;
            sellPrice = otherSigil.sellPrice;
            originRarity = otherSigil.originRarity;
            isFavorite = otherSigil.isFavorite;
            // Setting the dictionary to null blanks the string and clears both caches. The string
            // is assigned after that, so the next read of subValueDic parses the copied data; in
            // the reverse order the string would end up empty.
            subValueDic = null;
            subValueString = otherSigil.subValueString;
        }
    }
}
