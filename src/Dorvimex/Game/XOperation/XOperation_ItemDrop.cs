/*
 * Holds one drop-rate rule for an operation, linked to it through xOp_key and saved to both the
 * database and protobuf. The chapter filter and the item filter are stored as strings and turned
 * into lists the first time they are read. getRatio checks a chapter and an item id against those
 * lists and returns either the stored ratio or 0.
 */
using Dorvimex.Core.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.XOperation
{
    [ProtoBuf.ProtoContract]
    [Table("xo_extend_item_drop")]
    public class XOperation_ItemDrop : Game.Entity.DateTimeEventDataWithID<int>
    {
        /// <summary>
        /// ID returns the primary key, so the manager's base table indexes rows by key.
        /// </summary>
        public override int ID { get { return key; } }

        [ProtoBuf.ProtoMember(10), Key]
        public int key { get; set; }

        [ForeignKey("xOp_key")]
        public XOperationGenerator xOperationGenerator { get; set; }

        [ProtoBuf.ProtoMember(15), Required]
        public int xOp_key { get; set; }

        [ProtoBuf.ProtoMember(20), Required]
        [StringLength(500)]
        public string strAllowChapters { get; set; }

        [NotMapped]
        private List<string> _allowChapters;
        [NotMapped]
        public List<string> allowChapters
        {
            get
            {
                if (_allowChapters == null)
                {
                    // The list is parsed once and then cached, so strAllowChapters must be set
                    // before the first read for the filter to use it.
                    _allowChapters = (List<string>)StringToStringList(strAllowChapters);
                }

                return _allowChapters;
            }
        }

        [ProtoBuf.ProtoMember(30), Required]
        [StringLength(1000)]
        public string strAllowItemId { get; set; }

        [NotMapped]
        private List<int> _allowItemId;
        [NotMapped]
        public List<int> allowItemId
        {
            get
            {
                if (_allowItemId == null)
                {
                    // The list is cached the same way as the chapter list, so strAllowItemId must
                    // be set before the first read.
                    _allowItemId = (List<int>)StringToIntList(strAllowItemId);
                }

                return _allowItemId;
            }
        }

        [ProtoBuf.ProtoMember(40), Required]
        public float ratio { get; set; }

        public float getRatio(string campaginChapter, int itemId)
        {
            if (allowChapters == null || allowItemId == null)
            {
                return 0f;
            }

            // An empty list means there is no restriction. For example, with no chapters and items
            // [5, 7], item 5 in any chapter gets the ratio, while item 6 gets 0.
            if (allowChapters.Count == 0 || allowChapters.Contains(campaginChapter))
            {
                if (allowItemId.Count == 0 || allowItemId.Contains(itemId))
                {
                    return ratio;
                }
            }

            return 0f;
        }
    }

}
