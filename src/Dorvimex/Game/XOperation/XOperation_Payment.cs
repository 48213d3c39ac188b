/*
 * Describes one day's payment goal for an operation: the day number, the number of diamonds
 * required, and a bonus item list kept as text. bonusItems parses that text into ItemDBEntity
 * objects on its first read and caches the result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.XOperation
{
    [Table("xo_extend_payment")]
    [ProtoBuf.ProtoContract]
    public class XOperation_Payment : Game.Entity.DateTimeEventDataWithID<int>
    {
        public override int ID { get { return key; } }

        [ProtoBuf.ProtoMember(10), Key]
        public int key { get; set; }

        [ForeignKey("xOp_key")]
        public XOperationGenerator xOperationGenerator { get; set; }

        [ProtoBuf.ProtoMember(15), Required]
        public int xOp_key { get; set; }

        [ProtoBuf.ProtoMember(20), Required]
        public int dayCount { get; set; }

        [ProtoBuf.ProtoMember(30), Required]
        public int requireDiamond { get; set; }

        [ProtoBuf.ProtoMember(40), Required]
        [StringLength(1000)]
        public string strBonusItems { get; set; }

        [NotMapped]
        public List<ItemDBEntity> _bonusItems;
        [NotMapped]
        public List<ItemDBEntity> bonusItems { get
            {
                // The list is cached after the first parse, so strBonusItems must be set before
                // the first read.
                if(_bonusItems == null)
                {
                    _bonusItems = (List<ItemDBEntity>)StringToItemList(strBonusItems);
                }

                return _bonusItems;
            }
        }

        /// <summary>
        /// Parses text into items. Null or empty text gives an empty list. Otherwise each group
        /// from StringToListOfStringList becomes an item only if it has exactly two entries. For
        /// example, ["101","3"] gives item 101 with quantity 3, while ["101"] or ["x","3"] are
        /// skipped.
        /// </summary>
        public Object StringToItemList(string str)
        {
            if (str == null)
            {
                return new List<ItemDBEntity>();
            }

            // Line breaks are removed so that text spread over several lines parses as one value.
            str = str.Replace("\n", String.Empty);
            str = str.Replace("\r", String.Empty);

            if (str == String.Empty || str == null)
            {
                return new List<ItemDBEntity>();
            }

            List<ItemDBEntity> items = new List<ItemDBEntity>();

            List<StringList> lstDatas = (List<StringList>)StringToListOfStringList(str);
            foreach (StringList sList in lstDatas)
            {
                if (sList.List.Count == 2)
                {
                    // A group whose entries will not convert to int is dropped without error, and
                    // the rest of the list still loads.
                    try
                    {
                        ItemDBEntity item = new ItemDBEntity();
                        item.itemId = Convert.ToInt32(sList.List[0]);
                        item.quantity = Convert.ToInt32(sList.List[1]);
                        items.Add(item);
                    }
                    catch (Exception)
                    {

                    }
                }
            }

            return items;
        }
    }

}
