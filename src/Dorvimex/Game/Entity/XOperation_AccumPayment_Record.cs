/*
 * Persists one player's accumulated-payment progress within an operation, along with the
 * configured tier table it is measured against. The tier table is fetched lazily by accuMainId,
 * and maxBonusShouldGet walks its tiers to find the last one the current total reaches.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using Dorvimex.Core.Data;
using Dorvimex.Game.XOperation;
using ProtoBuf;


namespace Dorvimex.Game.Entity
{
    [Table ("xo_record_accumPayment")]
    [ProtoContract]
    public class XOperation_AccumPayment_Record
    {
        public XOperation_AccumPayment_Record()
        {
        }

        [Key]
        [ProtoMember(10)]
        public int key { get; set; }

        [ProtoMember(20)]
        public int playerKey { get; set; }
        [ProtoMember(25)]
        public int xopKey { get; set; }

        [ProtoMember(30)]
        public int accuMainId { get; set; }
        [ProtoMember(40)]
        public int totalPayment { get; set; }
        [ProtoMember(50)]
        public int aquireSubId { get; set; }

        [ProtoMember(60)]
        public DateTime updateTime { get; set; }

        [ProtoMember(70)]
        public bool isWorking { get; set; }

        private AccumPaymentMainExcelEntity _excelData;
        public AccumPaymentMainExcelEntity excelData
        {
            get
            {
                // Cached after the first successful lookup, so changing accuMainId afterwards does
                // not refresh it; a lookup that returned null is retried on the next read.
                if (_excelData == null)
                    _excelData = DataWithIDManager<AccumPaymentMainExcelEntity, int>.Instance.GetDataByID(accuMainId);
                return _excelData;
            }
        }

        public int maxBonusShouldGet
        {
            get
            {
                int result = 0;
                if (excelData != null)
                {
                    // Keeps the key of the last qualifying tier in enumeration order. With
                    // thresholds {1:100, 2:500, 3:1000} and totalPayment 600, keys 1 and 2 pass
                    // and the result is 2; with no table or no tier reached it is 0.
                    foreach (var pair in excelData.subExcels)
                    {
                        if (totalPayment >= pair.Value.totalPayment)
                        {
                            result = pair.Key;
                        }
                    }
                }
                return result;
            }
        }
    }
}
