/*
 * Drop tables: each DropItemListEntity is an id with a list of DropItemEntry rows parsed from a
 * CSV cell. getRandomItems rolls every entry on its own. A hit yields an item whose amount is a
 * random point in the entry's range, stored in quantityPoint while quantity is left at 0. Rows
 * that fail to parse are skipped, and a cell that fails completely gives an empty list.
 */
using UnityEngine;
using System.Collections.Generic;

using Dorvimex.Core;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Exceptions;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    [ProtoBuf.ProtoContract]
    public class DropItemEntry
    {
        [ProtoBuf.ProtoMember(10)]
        public int itemId;

        [ProtoBuf.ProtoMember(20)]
        public float chance;

        [ProtoBuf.ProtoMember(30)]
        public float fromValue;

        [ProtoBuf.ProtoMember(40)]
        public float toValue;

        public DropItemEntry()
        {
        }

        /// <summary>
        /// Rolls a number from 0 to 100 and hits when chance is greater than the roll, so a chance
        /// of 25 hits when the roll is below 25. Returns null on a miss, or when the new item's
        /// excelData is null.
        /// </summary>
        public ItemDBEntity getRandomItem()
        {
            float _randNumber = (float)(RandomGenerator.Instance.NextDouble() * 100.0);
            // Putting the bounds in order allows reversed ranges: from 5 to 2 draws between 2 and
            // 5.
            float _min = fromValue > toValue ? toValue : fromValue;
            float _max = fromValue > toValue ? fromValue : toValue;
            if (chance > _randNumber)
            {
                ItemDBEntity _item = new ItemDBEntity();
                _item.itemId = itemId;
                if (_item.excelData == null)
                {
                    return null;
                }
                _item.quantity = 0;
                double _pt = _min + RandomGenerator.Instance.NextDouble() * (_max - _min);
                _item.quantityPoint = (float)_pt;
                return _item;
            }
            else
            {
                return null;
            }
        }

        public override string ToString()
        {
            return itemId + "[" + chance + "] " + fromValue + "~" + toValue;
        }
    }

    [ProtoBuf.ProtoContract]
    public class DropItemListEntity : DataWithID<string>
    {
        [ProtoBuf.ProtoMember(10)]
        [CSVData("id")]
        public string id { get; set; }

        public DropItemListEntity()
        {
        }

        [ProtoBuf.ProtoMember(20)]
        [CSVData("dropItemsData", Translator = "StringToDropItemList")]
        public List<DropItemEntry> dropItemsData { get; set; }

        public override string ID
        {
            get { return id; }
        }
        
        /// <summary>
        /// Each entry is rolled on its own, so the result can hold anywhere from none to all of the
        /// entries' items. A null dropItemsData gives an empty list.
        /// </summary>
        public List<ItemDBEntity> getRandomItems()
        {
            List<ItemDBEntity> _list = new List<ItemDBEntity>();
            if (dropItemsData != null)
            {
                foreach (var _data in dropItemsData)
                {
                    var _item = _data.getRandomItem();
                    if (_item != null)
                    {
                        _list.Add(_item);
                    }
                }
            }
            return _list;
        }

        /// <summary>
        /// format [i j k l;]      i = itemid, j = 掉率 , <k, l> = 隨機掉落量
        /// </summary>
        public object StringToDropItemList(string str)
        {
            try
            {
                List<DropItemEntry> nodes = new List<DropItemEntry>();
                List<StringList> items = (List<StringList>)StringToListOfStringList(str);
                foreach (var _stringList in items)
                {
                    DropItemEntry _e = StringListToDropItemEntry(_stringList);
                    if(_e != null)
                    {
                        nodes.Add(_e);
                    }
                }

                return nodes;
            }
            catch (System.Exception)
            {
                return new List<DropItemEntry>();
            }
        }

        /// <summary>
        /// Needs at least four fields in the order item id, chance, from, to. A missing field or a
        /// bad number returns null. The floats are parsed with the invariant culture, so "0.5"
        /// reads the same in any locale.
        /// </summary>
        private DropItemEntry StringListToDropItemEntry(StringList strList)
        {
            DropItemEntry _ret = new DropItemEntry();
            try
            {
                _ret.itemId = System.Convert.ToInt32(strList.List[0]);
                _ret.chance = System.Convert.ToSingle(strList.List[1], System.Globalization.CultureInfo.InvariantCulture);
                _ret.fromValue = System.Convert.ToSingle(strList.List[2], System.Globalization.CultureInfo.InvariantCulture);
                _ret.toValue = System.Convert.ToSingle(strList.List[3], System.Globalization.CultureInfo.InvariantCulture);
                return _ret;
            }
            catch (System.Exception)
            {
                return null;
            }            
        }
    }

    public class DropItemListManager : DataWithIDManager<DropItemListEntity, string>
    {
        public DropItemListManager()
        {
        }
    }
}
