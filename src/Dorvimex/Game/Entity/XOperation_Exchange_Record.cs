/*
 * Per-player exchange count for one exchange entry within an operation, stored in
 * xo_record_exchange and serialized with protobuf. Three foreign-key columns, exchangeKey,
 * xopBaseKey and playerKey, link it to the exchange, the operation base and the player.
 */
using ProtoBuf;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using UnityEngine;
using Dorvimex.Game.XOperation;

namespace Dorvimex.Game.Entity
{
    [Table("xo_record_exchange")]
    [ProtoContract]
    public class XOperation_Exchange_Record
    {
        public XOperation_Exchange_Record(){}

        /// <summary>
        /// Only the database uses this key; it has no ProtoMember, so it is not serialized.
        /// </summary>
        [Required]
        [Key]
        public int key { get; set; }
        
        [ForeignKey("exchangeKey")]
        public XOperation_Exchange exchange { get; set; }

        [Required]
        [ProtoMember(10)]
        public int exchangeKey{ get; set;}
        
        [ForeignKey("xopBaseKey")]
        public XOperationBase xopBase { get; set; }

        [Required]
        [ProtoMember(15)]
        public int xopBaseKey {get; set;}

        [ForeignKey("playerKey")]
        public PlayerDBEntity playerData { get; set; }

        [Required]
        [ProtoMember(20)]        
        public int playerKey { get; set; }

        /// <summary>
        /// The number of exchanges counted so far for this player on this exchange entry.
        /// </summary>
        [Required]
        [ProtoMember(30)]
        public int currentCount { get; set; }
    } 
}
