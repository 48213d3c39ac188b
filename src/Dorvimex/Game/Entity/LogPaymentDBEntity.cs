/*
 * Maps one payment attempt to the log_payment table and, through protobuf-net, to a serialized
 * form. Only members tagged with ProtoMember are serialized, so the key, cashPaid, vipDiamond,
 * receipt, transactionID, errorMessage and payload stay in the database alone. Those untagged
 * Required strings must still be set before saving. gainItems keeps item parameters as one JSON
 * string instead of a related table.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    [Table("log_payment")]
    public class LogPaymentDBEntity
    {
        public LogPaymentDBEntity() { }
        /// <summary>
        /// logPaymentKey has no ProtoMember tag, so a deserialized instance arrives with key 0.
        /// </summary>
        [Key]
        public int logPaymentKey { get; set; }
        [ProtoMember(10), Required]
        public Int32 memberKey { get; set; }
        [ProtoMember(20), Required]
        public Int32 playerKey { get; set; }
        [ProtoMember(30), Required]
        public Int32 serverId { get; set; }
        [ProtoMember(40), Required]
        public DateTime logTime { get; set; }

        // 付款流程、通路
        [ProtoMember(50), Required]
        public InAppBillingType billingType { get; set; }
        [ProtoMember(60), Required]
        public String productId { get; set; }  // client端/cashaward-table-generator 提供的
        [Required]
        public Int32 cashPaid { get; set; }   // client端/cashaward-table-generator 提供的
        [Required]
        public Int32 vipDiamond { get; set; }   // client端/cashaward-table-generator 提供的
        [Required]
        public String receipt { get; set; }  // 格式： JSON
        [Required]
        public String transactionID { get; set; }
        [Required]
        public String errorMessage { get; set; } // api 提供的付款結果訊息
        /// <summary>
        /// The tag numbers, not the order in source, fix the serialized layout, so existing numbers
        /// must not be changed or reused.
        /// </summary>
        [ProtoMember(70), Required]   // 屬於server提供的
        public GameOPResultCode result { get; set; }   // 方便server內部switch
        [ProtoMember(80), Required]
        public Boolean isFirstPayment { get; set; }
        [ProtoMember(90), Required]
        public Int32 totalDiamondGain { get; set; }
        [ProtoMember(100), Required]
        public Boolean isMeanfulForFirstPayment { get; set; }
        [Required, ProtoMember(110)]
        public RefundHandleState refundHandleState { get; set; }
        // milk gift 效果
        [ProtoMember(120), Required]
        public Int32 milkSequenceCounter { get; set; }
        [ProtoMember(130), Required]
        public String gainItems { get; set; }  // 以string的格式儲存LogItemParamEntity(JSON字串)
        /// <summary>
        /// currentMonsterLevel is the only tagged property without Required.
        /// </summary>
        [ProtoMember(140)]
        public Int32 currentMonsterLevel { get; set; }
        [Required]
        public String payload { get; set; } // api相關訊息
    }
}
