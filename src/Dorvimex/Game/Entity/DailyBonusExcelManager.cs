/*
 * Row type and lookups for a daily bonus table loaded from CSV and serialized with protobuf. Each
 * row is keyed by a calendar year, month and day count. It carries a normal reward, a VIP level
 * threshold with its own reward, and a display flag. Each CSVData attribute names a column and the
 * translator method that turns its text into the property value, and StringToItem is that
 * translator for the two reward columns. The manager filters its loaded list to fetch either one
 * day or a whole month ordered by day.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class DailyBonusExcelEntity : DataWithID<int>
    {
        public DailyBonusExcelEntity()
            : base()
        {
        }
        /// <summary>
        /// ID exposes the id column, so the manager's ID lookups use the CSV id.
        /// </summary>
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

        [CSVData("year", Translator = "StringToInt")]
        [ProtoMember(20)]
        public int year
        {
            get;
            set;
        }

        [ProtoMember(30)]
        [CSVData("month", Translator = "StringToInt")]
        public int month
        {
            get;
            set;
        }

        [ProtoMember(40)]
        [CSVData("dayCount", Translator = "StringToInt")]
        public int dayCount
        {
            get;
            set;
        }

        [CSVData("normalItem", Translator = "StringToItem")]
        [ProtoMember(50)]
        public ItemDBEntity normalItem
        {
            get;
            set;
        }

        [ProtoMember(60)]
        [CSVData("requestVIPLevel", Translator = "StringToInt")]
        public int requestVIPLevel
        {
            get;
            set;
        }

        [ProtoMember(70)]
        [CSVData("vipItem", Translator = "StringToItem")]
        public ItemDBEntity vipItem
        {
            get;
            set;
        }

        [CSVData("isShining", Translator = "StringToTFBool")]
        [ProtoMember(80)]
        public bool isShining
        {
            get;
            set;
        }

        /// <summary>
        /// Turns a reward cell into one item. Line breaks are stripped first, and an empty cell
        /// yields null, meaning no reward. Otherwise the first two entries of the base string-list
        /// split become the item id and quantity, in that order. A cell with fewer than two
        /// entries, or with non-numeric text, throws.
        /// </summary>
        public object StringToItem(string str)
        {
            str = str.Replace("\n", string.Empty);
            str = str.Replace("\r", string.Empty);

            if (str == string.Empty || str == null)
            {
                return null;
            }

            ItemDBEntity item = new ItemDBEntity();
            var itemSplit = (List<string>)StringToStringList(str);
            item.itemId = Convert.ToInt32(itemSplit[0]);
            item.quantity = Convert.ToInt32(itemSplit[1]);

            return item;
        }
    }

    public class DailyBonusExcelManager : DataWithIDManager<DailyBonusExcelEntity, int>
    {
        public static DailyBonusExcelManager Instance = new DailyBonusExcelManager();
        /// <summary>
        /// Returns the first row that matches all three values, or null when none does.
        /// </summary>
        public DailyBonusExcelEntity getDataByYMD(int year, int month, int dayCount)
        {
            var items = GetList.Where(entry => entry.year == year
                && entry.month == month
                && entry.dayCount == dayCount);

            return items.FirstOrDefault();
        }

        public SortedDictionary<int, DailyBonusExcelEntity> getDataListByYM(int year, int month)
        {
            var items = GetList.Where(entry => entry.year == year
                && entry.month == month);

            // Keying by dayCount makes the SortedDictionary enumerate days in ascending order. Two
            // rows with the same dayCount in one month make ToDictionary throw, and a month with
            // no rows gives an empty dictionary.
            var result = new SortedDictionary<int, DailyBonusExcelEntity>(items.ToDictionary(item => item.dayCount));
            return result;
        }
    }
}
