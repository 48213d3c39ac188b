/*
 * Per-player payment progress for one operation, stored in xo_record_payment and serialized with
 * protobuf. It keeps the day counter, today's payment value and whether the bonus has been
 * claimed, with paymentBaseKey and playerKey as foreign keys.
 */
using ProtoBuf;

using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using UnityEngine;
using Dorvimex.Game.XOperation;

namespace Dorvimex.Game.Entity
{
    [Table("xo_record_payment")]
    [ProtoContract]
    public class XOperation_Payment_Record
    {
        public XOperation_Payment_Record()
        {
        }

        /// <summary>
        /// The key has no ProtoMember and stays in the database only.
        /// </summary>
        [Key]
        [Required]
        public int key { get; set; }
        
        [ForeignKey("paymentBaseKey")]
        public XOperationBase paymentBase { get; set; }

        [Required]
        [ProtoMember(10)]
        public int paymentBaseKey { get; set; }

        [ForeignKey("playerKey")]
        public PlayerDBEntity playerData { get; set; }

        [ProtoMember(20)] 
        [Required]
        public int playerKey { get; set; }
        
        [Required]
        [ProtoMember(30)]
        public int currentDays { get; set; }

        /// <summary>
        /// Stored as an int, so payments are tracked in whole units.
        /// </summary>
        [Required]
        [ProtoMember(40)]
        public int todayPaymentValue { get; set; }

        [ProtoMember(50)]
        [Required]
        public bool isBonusGet { get; set; }
    }
}
