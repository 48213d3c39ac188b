///<summary>
///---XOperation---
///建立贈送次序
///</summary>

using ProtoBuf;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dorvimex.Game.XOperation
{
    /// <summary>
    /// Links an operation (xOp_key) to a gift id for the gift-giving sequence; it is serialized
    /// with protobuf and mapped to xo_extend_gift.
    /// </summary>
    [ProtoContract()]
    [Table("xo_extend_gift")]
    public class XOperation_Gift : Dorvimex.Game.Entity.DateTimeEventDataWithID<int>
    {
		public XOperation_Gift(){}

        [NotMapped]
        override public int ID
        {
            get
            {
                return key;
            }
        }

        [Key()]
        [ProtoMember(10)]
        public int key { get; set; }

        #region 正向關聯參考--------------------
        /// <summary>
        /// Navigation to the generator through xOp_key. It has no ProtoMember, so it is not
        /// serialized.
        /// </summary>
        [ForeignKey("xOp_key")]
        public XOperationGenerator xOperationGenerator { get; set; }
        #endregion

        #region 查詢欄位-------------------
        //--外鍵：參考XOP
        [Required()]
        [ProtoMember(20)]
        public int xOp_key { get; set; }

        //--贈送的GiftID
        [Required()]
        [ProtoMember(30)]
        public int giftId { get; set; }
        #endregion

        #region 非查詢欄位-------------------

        //--是否此贈送的標識要顯示在主畫面上
        [Required()]
        [ProtoMember(40)]
        public bool showOnMainPage { get; set; }

        #endregion;

    }

    public class XOperation_GiftManager : Dorvimex.Core.Data.DataWithIDManager<Dorvimex.Game.XOperation.XOperation_Gift,int>
    {
        /// <summary>
        /// Singleton that XWholeDatas reads byOperationTable from.
        /// </summary>
        public static XOperation_GiftManager Instance = new XOperation_GiftManager();

		/// <summary>
		/// Secondary index from xOp_key to (gift key to gift). The overrides below keep it in step
		/// with the base table m_tbl.
		/// </summary>
		public Dictionary<int, Dictionary<int, XOperation_Gift>> byOperationTable = new Dictionary<int, Dictionary<int, XOperation_Gift>>();

		protected override bool Init(bool forceInit = false)
		{
			// The index is rebuilt only when the base initialization reports success; otherwise it
			// keeps its previous contents.
			bool returnValue = base.Init(forceInit);

			if (returnValue)
			{
				byOperationTable.Clear();

				foreach (KeyValuePair<int, XOperation_Gift> iPair in m_tbl)
				{
					if (!byOperationTable.ContainsKey(iPair.Value.xOp_key))
					{
						byOperationTable.Add(iPair.Value.xOp_key, new Dictionary<int, XOperation_Gift>());
					}
					// The indexer assignment means a repeated gift key under the same operation
					// overwrites the earlier entry instead of throwing.
					byOperationTable[iPair.Value.xOp_key][iPair.Value.key] = iPair.Value;
				}
			}

			return returnValue;
		}

		public override void clearAllAndSetAsInit()
		{
			base.clearAllAndSetAsInit();
			// Clears the index together with the base data so it holds no stale groups.
			byOperationTable.Clear();
		}

		/// <summary>
		/// The index is keyed by value.key while the base stores by id. DelDataByID removes from
		/// the index by id, so id must equal value.key for the entry to be removed later.
		/// </summary>
		public override void AddDataByID(XOperation_Gift value, int id)
		{
			if (!byOperationTable.ContainsKey(value.xOp_key))
			{
				byOperationTable.Add(value.xOp_key, new Dictionary<int, XOperation_Gift>());
			}
			byOperationTable[value.xOp_key][value.key] = value;

			base.AddDataByID(value, id);
		}

		public override void DelDataByID(int id)
		{
			// The record is read before the base delete because its xOp_key is needed to find its
			// group. An emptied group dictionary is left in place.
			if (m_tbl.ContainsKey(id))
			{
				XOperation_Gift deleteXop = m_tbl[id];
				
				if (byOperationTable.ContainsKey(deleteXop.xOp_key))
				{
					byOperationTable[deleteXop.xOp_key].Remove(id);
				}
			}
			base.DelDataByID(id);
		}
    }
}
