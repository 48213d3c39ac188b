/*
 * Per-person counterpart of the dungeon wave bonus table, whose rows pair a dungeon id and a wave
 * range with reward items parsed from CSV. Each query first filters the loaded rows by dungeon id,
 * keeping list order. It then picks the row covering a wave, the nearest row starting after a
 * wave, or every row whose start lies between two waves. The last query lets a caller that tracks
 * the previously reached wave collect each bonus crossed since then.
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
    public class GDPersonBonusExcelEntity : DataWithID<int>
    {
        public GDPersonBonusExcelEntity()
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

        [ProtoMember(10)]
        [CSVData("id", Translator = "StringToInt")]
        public int id
        {
            get;
            set;
        }

        [ProtoMember(15)]
        [CSVData("dungeonId")]
        public string dungeonId
        {
            get;
            set;
        }

        [CSVData("waveRange", Translator = "StringToIntRange")]
        [ProtoMember(20)]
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
        /// Builds the reward list from a cell. After line breaks are removed, an empty cell gives
        /// an empty list. Each two-entry group becomes an item with id then quantity, and groups of
        /// any other size are skipped. A group that fails numeric conversion is discarded by the
        /// catch without stopping the rest.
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

    public class GDPersonBonusExcelManager : DataWithIDManager<GDPersonBonusExcelEntity, int>
    {
        public static GDPersonBonusExcelManager Instance = new GDPersonBonusExcelManager();

        public List<GDPersonBonusExcelEntity> getBonusListByDungeonId(string dungeonId)
        {
            return GetList.Where(a => a.dungeonId == dungeonId).ToList();
        }

        /// <summary>
        /// Returns the first row, in list order, whose inclusive range holds the wave, or null if
        /// none does.
        /// </summary>
        public GDPersonBonusExcelEntity getNowBonusByWave(string dungeonId, int wave)
        {
            var bonusList = getBonusListByDungeonId(dungeonId);

            foreach (GDPersonBonusExcelEntity entity in bonusList)
            {
                if (entity.waveRange.Start <= wave && entity.waveRange.End >= wave)
                {
                    return entity;
                }
            }

            return null;
        }

        public GDPersonBonusExcelEntity getNextBonusByWave(string dungeonId, int wave)
        {
            var bonusList = getBonusListByDungeonId(dungeonId);

            // Initial bound for the gap search; the result stays null if no range starts after the
            // wave.
            int minWave = 9999999;
            GDPersonBonusExcelEntity result = null;
            foreach (GDPersonBonusExcelEntity entity in bonusList)
            {
                // A positive gap means the range begins after the current wave. For example, wave
                // 10 with starts 5, 11 and 15 picks 11, with a gap of 1.
                var waveSpace = entity.waveRange.Start - wave;
                if (waveSpace > 0 && waveSpace < minWave)
                {
                    minWave = waveSpace;
                    result = entity;
                }
            }

            return result;
        }

        /// <summary>
        /// Collects rows whose start wave lies in the half-open interval from lastWave to nowWave,
        /// excluding lastWave and including nowWave. Consecutive calls whose bounds meet therefore
        /// never return a row twice. Example: lastWave 10 and nowWave 20 include starts 11 and 20
        /// but not 10. Only the start is tested, so a range that merely overlaps the interval is
        /// left out, and nowWave not above lastWave gives an empty list.
        /// </summary>
        public List<GDPersonBonusExcelEntity> getAllBonusFromWaveToWave(string dungeonId, int lastWave, int nowWave)
        {
            var bonusList = getBonusListByDungeonId(dungeonId);
            List<GDPersonBonusExcelEntity> result = new List<GDPersonBonusExcelEntity>();
            foreach (GDPersonBonusExcelEntity entity in bonusList)
            {
                if ((entity.waveRange.Start > lastWave) && (entity.waveRange.Start <= nowWave))
                {
                    result.Add(entity);
                }
            }

            return result;
        }
    }
}
