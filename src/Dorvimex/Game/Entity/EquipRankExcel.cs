/*
 * Maps equipment rank rows, keyed by itemRank, to a rank picture, a background picture, a name
 * color tag and an enchant table of level to enchant points. It also turns an item's accumulated
 * enchant points into a level and progress. EquipRankExcelManager.getEnchantLevel takes the item's
 * itemRank, finds that rank row through GetDataByID and reads the row's enchantTable to fill an
 * EquipLevelExpData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class EquipRankExcelEntity : DataWithID<int>
    {
        public override int ID
        {
            get
            {
                return itemRank;
            }
        }

        /// <summary>
        /// 等级
        /// </summary>
        [CSVData("itemRank", Translator = "StringToInt")]
        [ProtoMember(10)]
        public int itemRank { get; set; }

        /// <summary>
        /// 强化等级包体图片
        /// </summary>
        [CSVData("rankPic")]
        [ProtoMember(20)]
        public string rankPic { get; set; }

        /// <summary>
        /// 装备背景
        /// </summary>
        [ProtoMember(25)]
        [CSVData("backPic")]
        public string backPic { get; set; }

        /// <summary>
        /// 等级包体颜色的标签
        /// </summary>
        [CSVData("nameColorTag")]
        [ProtoMember(40)]
        public string nameColorTag { get; set; }

        /// <summary>
        /// Maps each level to its enchant point threshold. getEnchantLevel binary-searches the
        /// values, so the entries must enumerate in ascending point order.
        /// </summary>
        [ProtoMember(30)]
        [CSVData("enchantTable", Translator = "StringToIntIntDictionary")]
        public Dictionary<int, int> enchantTable = new Dictionary<int, int>();

        public override string ToString()
        {
            return string.Format("rank:{0}, pic:{1}", itemRank, rankPic);
        }
    }

    public class EquipRankExcelManager : DataWithIDManager<EquipRankExcelEntity, int>
    {
        public static new EquipRankExcelManager Instance = new EquipRankExcelManager();

        public EquipLevelExpData getEnchantLevel(ItemExcelEntity item,int enchantPoint)
        {
            var rankER = GetDataByID(item.itemRank);
            // An unknown rank returns a fresh EquipLevelExpData, with rankData and totalExp left
            // unset.
            if (rankER == null) return new EquipLevelExpData();

            var data = new EquipLevelExpData();
            data.rankData = rankER;

            var levels = rankER.enchantTable.Select(x => x.Key).ToList();
            var points = rankER.enchantTable.Select(x => x.Value).ToList();
            // BinarySearch returns the index of a match, or the complement of the first larger
            // element. In the second case, ~index - 1 gives the last threshold not above
            // enchantPoint. Example: with points [0,100,300] and enchantPoint 150 the search
            // returns -3, and 2 - 1 = 1, so the level is levels[1] with currentExp 50 and
            // nextLevelExp 200.
            var index = points.BinarySearch(enchantPoint);
            if (index < 0)
            {
                index = ~index - 1;
            }

            data.totalExp = enchantPoint;
            // An index of -1 means enchantPoint is below the first threshold. Level and progress
            // then keep their EquipLevelExpData defaults.
            if (index >= 0)
            {
                data.level = levels[index];
                if (index < levels.Count-1)
                {
                    data.hasNextLevel = true;
                    data.currentExp = enchantPoint - points[index];
                    data.nextLevelExp = points[index + 1] - points[index];
                }
                else
                {
                    // At the last threshold there is no next level, so both progress fields are
                    // set to -1.
                    data.hasNextLevel = false;
                    data.currentExp = -1;
                    data.nextLevelExp = -1;
                }
            }

            return data;
        }
    }
}
