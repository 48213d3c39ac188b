/*
 * Defines an item row read from CSV columns or protobuf members and derives display and lookup
 * data from it. The rank columns link to EquipRankExcelManager for the name color tag, the rank
 * entity and the background picture. The item name and display text come from Localizer and
 * ItemDisplayTextManager. Several views are built lazily and cached on first use: the attribute
 * dictionary, the combine material list, the drop stage list and the rank tag. Two instance
 * methods parse custom column formats, and their names match the Translator values on returnBonus
 * and itemAttributesList.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class ItemExcelEntity : DataWithID<int>
    {
        [CSVData("itemType", Translator = "StringToEnumObject", EnumType = typeof(ItemType))]
        [ProtoMember(20)]
        public ItemType itemType;

        [ProtoMember(25)]
        [CSVData("itemBackRank", Translator = "StringToInt")]
        public int itemBackRank;

        [ProtoMember(30)]
        [CSVData("itemRank", Translator = "StringToInt")]
        public int itemRank;

        [ProtoMember(40)]
        [CSVData("showMaterial", Translator = "StringToEnumObject", EnumType = typeof(ItemShowMaterialType))]
        public ItemShowMaterialType showMaterial;

        [ProtoMember(50)]
        [CSVData("itemAttributes", Translator = "StringToItemAttributeList")]
        public List<ItemAttribute> itemAttributesList = new List<ItemAttribute>();

        /// <summary>
        /// Cache behind itemAttributes, built once from itemAttributesList. Later edits to the list
        /// are not reflected.
        /// </summary>
        private Dictionary<AttributeType, ItemAttribute> m_itemAttributes;

        [ProtoMember(60)]
        [CSVData("sellGoldPrice", Translator = "StringToInt")]
        public int sellGoldPrice;

        [ProtoMember(70)]
        [CSVData("enchantPoint", Translator = "StringToInt")]
        public int enchantPoint;

        [ProtoMember(80)]
        [CSVData("requireLevel", Translator = "StringToInt")]
        public int requireLevel;

        /// <summary>
        /// 合成金币
        /// </summary>
        [ProtoMember(100)]
        [CSVData("combineGoldPrice", Translator = "StringToInt")]
        public int combineGoldPrice;

        /// <summary>
        /// Maps a material item ID to its required quantity. combineMatrialsItemList turns it into
        /// ItemDBEntity entries.
        /// </summary>
        [ProtoMember(90)]
        [CSVData("combineMaterials", Translator = "StringToIntIntDictionary")]
        public Dictionary<int, int> combineMaterials = new Dictionary<int, int>();

        private List<ItemDBEntity> _combineMatrialsItemList;

        private List<CampaignStageExcelEntity> _dropStageList;

        static string s_ItemNameCategory = "ItemNameCategory";
        public static string s_ItemDisplayTextCategory = "ItemDisplayTextCategory";

        public override int ID
        {
            get
            {
                return id;
            }
        }

        [CSVData("id", Translator = "StringToInt")]
        [ProtoMember(10)]
        public int id { get; set; }

        public string getName
        {
            get
            {
                // The rank tag serves as the format string, with the localized name as {0}.
                // Example: the tag "[{0}]" and the name "Sword" give "[Sword]"; a tag without {0}
                // drops the name.
                var rankTag = getRankTag;
                return string.Format(rankTag, Localizer.GetLocalization(s_ItemNameCategory, id.ToString(), true));
            }
        }

        [CSVData("itemPic")]
        [ProtoMember(15)]
        public string itemPic{ get; set; }

        /// <summary>
        /// string.Empty means "not loaded yet", so a rank whose tag is itself empty is looked up
        /// again on every access.
        /// </summary>
        private string _rankTag = string.Empty;
       
        /// <summary>
        /// 品级前缀
        /// </summary>
        public string getRankTag
        {
            get
            {
                if (_rankTag == string.Empty)
                {
                    // The rank row is dereferenced directly, so itemRank must exist in the rank
                    // table.
                    _rankTag = EquipRankExcelManager.Instance.GetDataByID(itemRank).nameColorTag;
                }
                return _rankTag;
            }
        }

        public Dictionary<AttributeType, ItemAttribute> itemAttributes
        {
            get
            {
                // When two entries share an attribute type, the later one in the list overwrites
                // the earlier one.
                if (m_itemAttributes == null)
                {
                    m_itemAttributes = new Dictionary<AttributeType, ItemAttribute>();
                    foreach (var attri in itemAttributesList)
                    {
                        m_itemAttributes[attri.attributeType] = attri;
                    }
                }
                return m_itemAttributes;
            }
        }

        public string getBaseDisplayText
        {
            get
            {
                return Localizer.GetLocalization(s_ItemDisplayTextCategory, id.ToString(), true);
            }
        }

        /// <summary>
        /// 获取强化值后显示的文本列表
        /// </summary>
        public List<string> getFinalDisplayTextList(int enchantPoint)
        {
            return ItemDisplayTextManager.Instance.getDisplayStringList(this,enchantPoint);
        }

        /// <summary>
        /// 获取强化值后显示的文本
        /// </summary>
        public string getFinalDisplayText(int enchantPoint)
        {
            return ItemDisplayTextManager.Instance.getDislayString(this, enchantPoint);
        }

        /// <summary>
        /// 是否是大奖 如果是大奖 全服转播
        /// </summary>
        [ProtoMember(110)]
        [CSVData("isFarquestBroadcast", Translator = "StringToTFBool")]
        public bool isFarquestBroadcast
        {
            get;
            set;
        }

        [ProtoMember(120)]
        [CSVData("returnBonus", Translator = "StringToItemRatio")]
        public ItemRatio returnBonus
        {
            get;
            set;
        }

        public List<ItemDBEntity> combineMatrialsItemList
        {
            get
            {
                if (_combineMatrialsItemList == null)
                {
                    _combineMatrialsItemList = new List<ItemDBEntity>();
                    foreach (var kvp in combineMaterials)
                    {
                        var item = DataWithIDManager<ItemExcelEntity, int>.Instance.GetDataByID(kvp.Key);
                        // Materials whose ID is not found in the item table are skipped, so the
                        // list can be shorter than combineMaterials.
                        if (item != null)
                        {
                            var entity = new ItemDBEntity();
                            entity.itemId = kvp.Key;
                            entity.quantity = kvp.Value;
                            _combineMatrialsItemList.Add(entity);
                        }
                    }
                }
                return _combineMatrialsItemList;
            }
        }

        public EquipRankExcelEntity rankExcelEntity
        {
            get
            {
                // Not cached; each access repeats the rank lookup.
                return EquipRankExcelManager.Instance.GetDataByID(itemRank);
            }
        }

        public string itmeBackPic
        {
            get
            {
                var equipRes= EquipRankExcelManager.Instance.GetDataByID(itemBackRank);
                if (null != equipRes)
                {
                    return equipRes.backPic;
                }
                else
                {
                    // Without a row for itemBackRank, the first rank row's background is used,
                    // which needs at least one rank row.
                    return EquipRankExcelManager.Instance.GetList[0].backPic;
                }
            }
        }

        /// <summary>
        /// 得到分解产出的物品
        /// </summary>
        public ItemExcelEntity getScrapTargetItem
        {
            get
            {
                if (itemAttributes.ContainsKey(AttributeType.ScrapTarget))
                {
                    // The ScrapTarget attribute stores the produced item's ID in its baseValue.
                    var id = itemAttributes[AttributeType.ScrapTarget].baseValue;
                    return ItemExcelManager.Instance.GetDataByID(id);
                }
                return null;
            }
        }

        public List<CampaignStageExcelEntity> getDropStageList
        {
            get
            {
                if (_dropStageList == null)
                {
                    // A null result from getStagesDropItem is not cached, so the query runs again
                    // on the next access.
                    _dropStageList = CampaignStageExcelManager.Instance.getStagesDropItem(id);

                }

                return _dropStageList;
            }
            
        }

        public override string ToString()
        {
            // Calls getName, so printing an item triggers the rank tag lookup.
            return string.Format("{0},{1},{2},{3},{4},{5}", this.id.ToString(), this.getName, this.itemType.ToString(), this.sellGoldPrice, this.enchantPoint, this.requireLevel);
        }

        /// <summary>
        /// 来源界面是否需要显示该道具
        /// </summary>
        public bool isDisplay
        {
            get
            {
                // Only SpecialConsumable items are hidden; every other type is shown.
                if (this.itemType== ItemType.SpecialConsumable)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// 通过字符串获得道具的回购信息
        /// </summary>
        public object StringToItemRatio(string str)
        {
            return ItemRatio.StringToItemRatio(str);
        }

        /// <summary>
        /// Removes line breaks, splits the text into sections by ';' and each section into fields
        /// by ':'. Empty sections and empty fields are dropped, which shifts positions. Each
        /// section with at least three fields becomes an ItemAttribute: field 0 is an AttributeType
        /// name, field 1 the base value, field 2 the increase, and the rest go to stringValue.
        /// Example: "ScrapTarget:2001::0;x" yields one attribute with base 2001 and increase 0, and
        /// the one-field section "x" is ignored. Null or empty input gives an empty list.
        /// </summary>
        public object StringToItemAttributeList(string str)
        {
            var retList = new List<ItemAttribute>();

            if (str == null || str == string.Empty)
            {
                return retList;
            }

            str = str.Replace("\n", string.Empty);
            str = str.Replace("\r", string.Empty);

            var outterList = new List<StringList>();

            string[] sectionArray = str.Split(";".ToCharArray());
            for (int i = 0, iMax = sectionArray.Length; i < iMax; i++)
            {
                // Only non-empty sections add a list.
                if (sectionArray[i].Length > 0)
                {
                    try
                    {
                        var sectionList = new StringList();
                        outterList.Add(sectionList);
                        sectionList.List = new List<string>();
                        string[] propertyString = sectionArray[i].Split(":".ToCharArray());
                        for (int j = 0, jMax = propertyString.Length; j < jMax; j++)
                        {
                            if (propertyString[j].Length > 0)
                            {
                                try
                                {
                                    sectionList.List.Add(propertyString[j]);
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            if (outterList != null)
            {
                foreach (var innerList in outterList)
                {
                    // A section whose type name is not an AttributeType, or whose numbers fail to
                    // convert, throws inside this try and is skipped. A bad section therefore
                    // never aborts the whole column.
                    try
                    {
                        if (innerList.List.Count >= 3)
                        {
                            var itemAttribute= new ItemAttribute();
                            itemAttribute.typeString =innerList.List[0];
                            // Enum.Parse is case-sensitive here and also accepts a numeric string
                            // as the enum value.
                            itemAttribute.attributeType = (AttributeType)Enum.Parse(typeof(AttributeType), itemAttribute.typeString);
                            itemAttribute.baseValue = Convert.ToInt32(innerList.List[1]);
                            itemAttribute.increaseValue = Convert.ToInt32(innerList.List[2]);

                            itemAttribute.stringValue= new List<string>();

                            for (int i=3;i< innerList.List.Count;i++)
                            {
                                itemAttribute.stringValue.Add(innerList.List[i]);
                            }

                            retList.Add(itemAttribute);
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
            }
            return retList;
        }
    }

    public class ItemExcelManager : DataWithIDManager<ItemExcelEntity, int>
    {
    }
}
