/*
 * Purchase counters for operation gifts, kept as a per-player table (xo_record_Gift_Personal) and
 * a per-server table (xo_record_Gift_Server), both serialized with protobuf. Both types hold a
 * current count, a running totalCount and prevUpdateTime. addCount raises count and totalCount by
 * the same amount, so a negative argument lowers both.
 */
using System;
using ProtoBuf;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using UnityEngine;

using Dorvimex.Game.XOperation;

namespace Dorvimex.Game.Entity
{
    [Table("xo_record_Gift_Personal")]
    [ProtoContract]
    public class XOperation_Gift_PersonalRecord
    {
        public XOperation_Gift_PersonalRecord()
        {
            
        }

        /// <summary>
        /// The key is not serialized because it has no ProtoMember; only giftId, the owner column
        /// and the counters are sent.
        /// </summary>
        [Required]
        [Key]
        public int key { get; set; }

        [Required]
        [ProtoMember(20)]
        public int giftId { get; set; }

        [ForeignKey("playerKey")]
        public PlayerDBEntity playerData { get; set; }

        [Required]
        [ProtoMember(30)] 
        public int playerKey { get; set; }

        [Required]
        [ProtoMember(40)]
        public int count { get; set; }
        
        [ProtoMember(45)]
        [Required]
        public int totalCount { get; set; }

        [Required]
        [ProtoMember(50)]
        public DateTime prevUpdateTime { get; set; }

        /// <summary>
        /// Both counters change together, so count and totalCount stay in step unless one is
        /// assigned directly.
        /// </summary>
        public void addCount(int add)
        {
            count += add;
            totalCount += add;
        }
    }

    [Table("xo_record_Gift_Server")]
    [ProtoContract]
    public class XOperation_Gift_ServerRecord
    {
        public XOperation_Gift_ServerRecord()
        {
            
        }

        [Required]
        [Key]
        public int key { get; set; }

        [Required]
        [ProtoMember(20)]
        public int giftId { get; set; }

        /// <summary>
        /// Only serverId lacks Required in this class; it is the field that ties the server-wide
        /// counter to a server.
        /// </summary>
        [ProtoMember(35)]
        public int serverId { get; set; }

        [Required]
        [ProtoMember(40)] 
        public int count { get; set; }

        [Required]
        [ProtoMember(45)] 
        public int totalCount { get; set; }

        [Required]
        [ProtoMember(50)] 
        public DateTime prevUpdateTime { get; set; }

        /// <summary>
        /// Works the same as the personal counter: both values move by the same amount.
        /// </summary>
        public void addCount(int add)
        {
            count += add;
            totalCount += add;
        }
    }
}
