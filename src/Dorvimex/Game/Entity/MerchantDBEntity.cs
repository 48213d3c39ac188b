/*
 * Holds one player's merchant state, stored in the merchant table and serialized with
 * protobuf-net. merchantId selects a configuration row, which excelEntity fetches lazily from
 * MerchantExcelManager and caches. Assigning merchantId clears that cache, so the next read
 * fetches the matching row. The stock lives in itemTable, which is serialized but not mapped to a
 * column. The refresh cost offered to the client comes from the configuration and refreshCount.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using Dorvimex.Core.Data;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    [Table("merchant")]
    public class MerchantDBEntity
    {
        /// <summary>
        /// Caches the configuration row for _merchantId; it is null until the first read and again
        /// after each merchantId assignment.
        /// </summary>
        private MerchantExcelEntity _excelEntity = null;
        [NotMapped]
        private String _merchantId = String.Empty;


        public MerchantDBEntity() { }

        [Key]
        public Int32 merchantKey { get; set; }

        [ForeignKey("playerKey")]
        public PlayerDBEntity player { get; set; }

        public Int32 playerKey { get; set; }

        [ProtoMember(10), Required, StringLength(50)]
        public String merchantId
        {
            get { return _merchantId; }
            set {
                _merchantId = value;
                _excelEntity = null;
            }
        }

        [ProtoMember(20)]
        public DateTime latestUpdateTime { get; set; }

        [ProtoMember(30)]
        public Int32 refreshCount { get; set; }

        /// <summary>
        /// itemTable is keyed by Int32 but searched by value in
        /// getMerchantItemDBEntityByMerchantItemsId, so lookups there do not rely on the key
        /// equalling merchantItemsId.
        /// </summary>
        [NotMapped, ProtoMember(40)]
        public Dictionary<Int32, MerchantItemDBEntity> itemTable = new Dictionary<Int32, MerchantItemDBEntity>();

        [NotMapped]
        public MerchantExcelEntity excelEntity
        {
            get
            {
                // If GetDataByID returns null, the cache stays null and the lookup repeats on each
                // read.
                if (_excelEntity == null)
                {
                    _excelEntity = MerchantExcelManager.Instance.GetDataByID(_merchantId);
                }

                return _excelEntity;
            }
        }

        /// <summary>
        /// 用於傳送給 client作重新整理劃面的檢視用
        /// </summary>
        [NotMapped]
        public ItemDBEntity getRefreshCostItem
        {
            get
            {
                // A refreshCount of 0 or more builds a new item in the configured refresh
                // currency, priced by GetRefreshPrice(refreshCount); for example, 2 asks for the
                // price of the third refresh step. A negative count yields null.
                if (refreshCount >= 0)
                {
                    ItemDBEntity rc = new ItemDBEntity();
                    rc.itemId = excelEntity.refreshCurrency;
                    rc.quantity = excelEntity.GetRefreshPrice(refreshCount);
                    return rc;
                }
                else
                    return null;
            }
        }

        public MerchantItemDBEntity getMerchantItemDBEntityByMerchantItemsId(Int32 merchantItemsId)
        {
            // Scans in dictionary order and returns the first item whose merchantItemsId matches.
            // It returns null when none matches or the table is empty.
            foreach (KeyValuePair<Int32, MerchantItemDBEntity> pair in itemTable)
            {
                MerchantItemDBEntity merchantItem = pair.Value;
                if (merchantItem.merchantItemsId == merchantItemsId)
                {
                    return merchantItem;
                }
            }

            return null;
        }

    }
}
