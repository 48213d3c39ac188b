/*
 * Describes one VIP level row keyed by level: the cumulative diamonds needed, the per-level
 * allowances read from CSV, localized texts by level, and the gift pack contents and prices. It
 * also defines two translators, StringToRefreshCountDic and StringToItemList, whose names match
 * the Translator values on merchantRefreshCount and itemList. They turn a cell of paired values
 * into a dictionary or an item list through the inherited StringToListOfStringList.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;
using System;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class VIPExcelEntity : DateTimeEventDataWithID<int>
    {
        public override int ID { get { return level; } }

        private static string s_VIPDescriptionCategory = "VIPDescriptionCategory";
        private static string s_HeroNameCategory = "VIPGiftNameCategory";

        [CSVData("level", Translator = "StringToInt")]
        [ProtoMember(10)]
        public int level { get; set; }

        /// <summary>
        /// totalDiamond is cumulative. VIPExcelManager binary-searches these values, so rows must
        /// rise in totalDiamond in list order.
        /// </summary>
        [ProtoMember(20)]
        [CSVData("totalDiamond", Translator = "StringToInt")]
        public int totalDiamond { get; set; }

        /// <summary>
        /// Localized by level number, so level 4 reads its text under key 4 in
        /// VIPDescriptionCategory.
        /// </summary>
        public string getDescription {
            get {
                return Localizer.GetLocalization(s_VIPDescriptionCategory, level.ToString());
            }
        }

        /// <summary>
        /// Tags 22 and 24 sit between 20 and 30. Protobuf field numbers must stay unchanged for
        /// serialized data to keep reading back into these properties.
        /// </summary>
        [CSVData("picLarge")]
        [ProtoMember(22)]
        public string picLarge { get; set; }

        [CSVData("picSmall")]
        [ProtoMember(24)]
        public string picSmall { get; set; }

        [ProtoMember(30)]
        [CSVData("midasHandCount", Translator = "StringToInt")]
        public int midasHandCount { get; set; }

        [CSVData("buyEnergyCount", Translator = "StringToInt")]
        [ProtoMember(40)]
        public int buyEnergyCount { get; set; }

        /// <summary>
        /// Can user use diamond to sweep. only for 中级点赏
        /// </summary>
        [ProtoMember(50)]
        [CSVData("allowDiamondSweep", Translator = "StringToTFBool")]
        public bool allowDiamondSweep { get; set; }

        /// <summary>
        /// How many times when sweep
        /// </summary>
        [ProtoMember(60)]
        [CSVData("multipleSweepTimes", Translator = "StringToInt")]
        public int multipleSweepTimes { get; set; }

        [ProtoMember(70)]
        [CSVData("refreshEliteStageCount", Translator = "StringToInt")]
        public int refreshEliteStageCount { get; set; }

        [ProtoMember(80)]
        [CSVData("guildMercenaryCount", Translator = "StringToInt")]
        public int guildMercenaryCount { get; set; }

        [ProtoMember(85)]
        [CSVData("arenaRelaseCooldown", Translator = "StringToTFBool")]
        public bool arenaRelaseCooldown { get; set; }

        [ProtoMember(90)]
        [CSVData("arenaCooldown", Translator = "StringToTimeSpan")]
        public TimeSpan arenaCooldown { get; set; }

        [ProtoMember(100)]
        [CSVData("arenaBuyCount", Translator = "StringToInt")]
        public int arenaBuyCount { get; set; }

        [ProtoMember(110)]
        [CSVData("maxSkillPoint", Translator = "StringToInt")]
        public int maxSkillPoint { get; set; }

        [ProtoMember(120)]
        [CSVData("skillPointRefreshTime", Translator = "StringToTimeSpan")]
        public TimeSpan skillPointRefreshTime { get; set; }

        [ProtoMember(130)]
        [CSVData("skillPointBuyCount", Translator = "StringToInt")]
        public int skillPointBuyCount { get; set; }

        /// <summary>
        /// Reads the gift pack name by level from the category held in s_HeroNameCategory.
        /// </summary>
        public string salePackName{
            get{
                return Localizer.GetLocalization(s_HeroNameCategory, level.ToString());
            }
        }

        [ProtoMember(150)]
        [CSVData("OriginalPrice", Translator = "StringToInt")]
        public int originalPrice{ get; set; }

        [ProtoMember(160)]
        [CSVData("OnSalePrice", Translator = "StringToInt")]
        public int onSalePrice{ get; set; }

        /// <summary>
        /// itemList is a public field rather than a property; its ProtoMember tag still makes
        /// protobuf-net serialize it.
        /// </summary>
        [CSVData("ItemList", Translator = "StringToItemList")]
        [ProtoMember(170)]
        public List<ItemDBEntity> itemList;

        [ProtoMember(180)]
        [CSVData("arenaCount", Translator = "StringToInt")]
        public int arenaCount { get; set; }

        [ProtoMember(190)]
        [CSVData("farquestCount", Translator = "StringToInt")]
        public int farquestCount { get; set; }

        [ProtoMember(200)]
        [CSVData("merchantRefreshCount", Translator = "StringToRefreshCountDic")]
        public Dictionary<string,int> merchantRefreshCount { get; set; }

        [ProtoMember(210)]
        [CSVData("hyperArenaCount", Translator = "StringToInt")]
        public int hyperArenaCount { get; set; }
        [ProtoMember(220)]
        [CSVData("hyperArenaCd", Translator = "StringToTimeSpan")]
        public TimeSpan hyperArenaCd { get; set; }

        [ProtoMember(230)]
        [CSVData("guardianChestMaxCount", Translator = "StringToInt")]
        public int guardianChestMaxCount {get; set; }

        [ProtoMember(240)]
        [CSVData("guardianChestRechargeRatio", Translator = "StringToFloat")]
        public float guardianChestRechargeRatio {get; set; }

        [ProtoMember(250)]
        [CSVData("routelleMaxCount", Translator = "StringToInt")]
        public int routelleMaxCount {get; set; }
	
        [ProtoMember(260)]
        [CSVData("routelleResetMaxCount", Translator = "StringToInt")]
        public int routelleResetMaxCount{get; set; }

        public object StringToRefreshCountDic(string str){
            {
                // Line breaks are removed before parsing, so a pair list wrapped across lines
                // still reads as one cell. A cell that is empty after this yields an empty
                // dictionary.
                str = str.Replace("\n", string.Empty);
                str = str.Replace("\r", string.Empty);
                if (str == string.Empty || str == null) {
                    return new Dictionary<string,int>();
                }
                Dictionary<string,int> ret = new Dictionary<string,int>();
                // Each inner list is expected to hold a key and a count. Groups with any other
                // number of values are skipped.
                List<StringList> stringList = (List<StringList>)StringToListOfStringList(str);
                foreach(StringList itemListItem in stringList){
                    if(itemListItem.List.Count == 2){
                        try{
                            // Duplicate keys keep the first count, so pairs shop,3 then shop,5
                            // give shop mapped to 3.
                            if(!ret.ContainsKey(itemListItem.List[0])){
                                ret.Add(itemListItem.List[0], System.Convert.ToInt32(itemListItem.List[1]));
                            }
                        }catch(Exception e){
                            // One count that Convert.ToInt32 cannot read, such as abc, discards
                            // every pair parsed so far and returns an empty dictionary.
                            return new Dictionary<string,int>();
                        }
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Builds ItemDBEntity objects from pairs of item id and quantity. Unlike the dictionary
        /// translator, it keeps every repeated item id.
        /// </summary>
        public object StringToItemList(string str)
        {
            {
                str = str.Replace("\n", string.Empty);
                str = str.Replace("\r", string.Empty);
                if (str == string.Empty || str == null) {
                    return new List<ItemDBEntity>();
                }
                List<ItemDBEntity> ret = new List<ItemDBEntity>();
                List<StringList> stringList = (List<StringList>)StringToListOfStringList(str);
                foreach(StringList itemListItem in stringList){
                    // Groups that are not exactly two values are skipped, so 1001,5 then 2002
                    // gives one item with id 1001 and quantity 5.
                    if(itemListItem.List.Count == 2){
                        try{
                            ItemDBEntity item = new ItemDBEntity();
                            item.itemId = System.Convert.ToInt32(itemListItem.List[0]);
                            item.quantity = System.Convert.ToInt32(itemListItem.List[1]);
                            ret.Add(item);
                        }catch(Exception e){
                            // Any unreadable number discards the whole list and returns an empty
                            // one.
                            return new List<ItemDBEntity>();
                        }
                    }
                }
                return ret;
            }
        }
    }
}
