/*
 * Makes a weighted choice among drop tables. Each DropItemListData names a DropItemListEntity by
 * id and gives it a weight. getRandomItems picks one table by weight and then rolls that table's
 * entries. excelEntity looks the table up on first use and caches it.
 */
using UnityEngine;
using System.Collections.Generic;

using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Libraries;
using System.Linq;


namespace Dorvimex.Game.Entity
{
    [ProtoBuf.ProtoContract]
    public class DropItemListGroup
    {
        [ProtoBuf.ProtoMember(10)]
        public List<DropItemListData> dropItemListDataList = new List<DropItemListData>();

        public override string ToString()
        {
            if (dropItemListDataList.Count > 0)
            {
                // Joins the entries as "id=weight", for example "a=3,b=7".
                return dropItemListDataList.Select(a => a.ToString()).Aggregate((a, b) => a + "," + b);
            }
            else
            {
                return "<Empty List>";
            }
        }

        /// <summary>
        /// Builds running totals of the weights and picks the first entry whose total is greater
        /// than the roll. Example: weights 3 and 7 give totals 3 and 10, so a roll of 2 picks the
        /// first and 5 picks the second. A weight of 0 is never picked. If no total is greater than
        /// the roll, an empty list is returned.
        /// </summary>
        public List<ItemDBEntity> getRandomItems()
        {
            List<DorvimexTuple<DropItemListData, int>> _dataPair = new List<DorvimexTuple<DropItemListData, int>>();
            int _alarmNumber = 0;
            foreach (var _data in dropItemListDataList)
            {
                _alarmNumber += _data.groupChance;
                DorvimexTuple<DropItemListData, int> _tuple = new DorvimexTuple<DropItemListData, int>(_data, _alarmNumber);
                _dataPair.Add(_tuple);
            }
            int _randNumber = RandomGenerator.Instance.Next(_alarmNumber);
            foreach (var _pair in _dataPair)
            {
                if (_pair.item2 > _randNumber)
                {
                    return _pair.item1.excelEntity.getRandomItems();
                }
            }
            return new List<ItemDBEntity>();
        }
    }

    [ProtoBuf.ProtoContract]
    public class DropItemListData
    {
        [ProtoBuf.ProtoMember(10)]
        public string dropExcelEntityId = string.Empty;

        [ProtoBuf.ProtoMember(20)]
        public int groupChance;


        public override string ToString()
        {
            return dropExcelEntityId + "=" + groupChance;
        }

        /// <summary>
        /// Holds the cached table. The setter can supply one directly. A null lookup result is not
        /// cached, so the next read looks it up again.
        /// </summary>
        private DropItemListEntity _excelEntity = null;
        public DropItemListEntity excelEntity
        {
            get
            {
                if (_excelEntity == null)
                {
                    // Looks the table up through the generic manager's static Instance for
                    // DropItemListEntity.
                    _excelEntity = DataWithIDManager<DropItemListEntity, string>.Instance.GetDataByID(dropExcelEntityId);
                }
                return _excelEntity;
            }
            set
            {
                _excelEntity = value;
            }
        }
    }
}
