/*
 * Row type and queries for a wave-based dungeon bonus table loaded from CSV. Each row ties a
 * dungeon id and an inclusive wave range to a list of reward items parsed by StringToItemList. The
 * manager first narrows the loaded rows to one dungeon, keeping list order. It then finds either
 * the row whose range covers a given wave or the row whose range starts soonest after it.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Utilities;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class GDBonusExcelEntity : DataWithID<int>
    {
        public GDBonusExcelEntity()
            : base()
        {
        }

        public override int ID
        {
            get
            {
                return id;
            }
        }

        [CSVData("id", Translator = "StringToInt")]
        [ProtoMember(10)]
        public int id
        {
            get;
            set;
        }

        [CSVData("dungeonId")]
        [ProtoMember(15)]
        public string dungeonId
        {
            get;
            set;
        }

        [ProtoMember(20)]
        [CSVData("waveRange", Translator = "StringToIntRange")]
        public IntRange waveRange
        {
            get;
            set;
        }

        [CSVData("bonusItems", Translator = "StringToItemList")]
        [ProtoMember(30)]
        public List<ItemDBEntity> bonusItems
        {
            get;
            set;
        }

        /// <summary>
        /// Parses a reward cell into items. Line breaks are stripped first, and an empty cell
        /// returns an empty list rather than null. Each inner list from the base splitter becomes
        /// an item only if it has exactly two entries. A pair whose text fails Convert.ToInt32 is
        /// dropped silently by the empty catch, so a cell holding one valid pair and one bad pair
        /// yields one item.
        /// </summary>
        public object StringToItemList(string str)
        {
            str = str.Replace("\n", string.Empty);
            str = str.Replace("\r", string.Empty);

            if (str == string.Empty || str == null)
            {
                return new List<ItemDBEntity>();
            }

            List<ItemDBEntity> itemList = new List<ItemDBEntity>();

            List<StringList> splitStrings = (List<StringList>)StringToListOfStringList(str);

            foreach (StringList stringList in splitStrings)
            {
                if (stringList.List.Count == 2)
                {
                    try
                    {

                        ItemDBEntity item = new ItemDBEntity();
                        item.itemId = Convert.ToInt32(stringList.List[0]);
                        item.quantity = Convert.ToInt32(stringList.List[1]);

                        itemList.Add(item);
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return itemList;
        }
    }

    public class GDBonusExcelManager : DataWithIDManager<GDBonusExcelEntity, int>
    {
        public static GDBonusExcelManager Instance = new GDBonusExcelManager();

        public List<GDBonusExcelEntity> getBonusListByDungeonId(string dungeonId)
        {
            // The string comparison is ordinal and case-sensitive, and an unknown id gives an
            // empty list.
            return GetList.Where(a => a.dungeonId == dungeonId).ToList();
        }

        /// <summary>
        /// Ranges are inclusive at both ends. If ranges overlap, the earliest row in list order
        /// wins, and null means no range covers the wave.
        /// </summary>
        public GDBonusExcelEntity getNowBonusByWave(string dungeonId, int wave)
        {
            var bonusList = getBonusListByDungeonId(dungeonId);

            foreach (GDBonusExcelEntity entity in bonusList)
            {
                if (entity.waveRange.Start <= wave && entity.waveRange.End >= wave)
                {
                    return entity;
                }
            }

            return null;
        }

        public GDBonusExcelEntity getNextBonusByWave(string dungeonId, int wave)
        {
            var bonusList = getBonusListByDungeonId(dungeonId);

            // Starting bound for the smallest gap; only a gap below it can be picked.
            int minWave = 9999999;
            GDBonusExcelEntity result = null;
            foreach (GDBonusExcelEntity entity in bonusList)
            {
                var waveSpace = entity.waveRange.Start - wave;
                // Only ranges that start strictly after the wave count, and strict less-than keeps
                // the earlier row on ties. Example: wave 5 with starts 3, 8 and 12 gives gaps -2,
                // 3 and 7, so the row starting at 8 is returned.
                if (waveSpace > 0 && waveSpace < minWave)
                {
                    minWave = waveSpace;
                    result = entity;
                }
            }

            return result;
        }
    }
}
