/*
 * Per-player daily sign-in progress for one operation, stored in xo_record_daily and serialized
 * with protobuf. dailyBaseKey and playerKey are the foreign-key columns behind the dailyBase and
 * playerData navigation properties.
 */
using ProtoBuf;

using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using UnityEngine;
using Dorvimex.Game.XOperation;

namespace Dorvimex.Game.Entity
{
    [Table("xo_record_daily")]
    [ProtoContract]
    public class XOperation_Daily_Record
    {
        public XOperation_Daily_Record()
        {
        }

        /// <summary>
        /// The key has no ProtoMember, so it is not serialized; only the database uses it.
        /// </summary>
        [Required]
        [Key]
        public int key { get; set; }
        
        [ForeignKey("dailyBaseKey")]
        public XOperationBase dailyBase { get; set; }

        [Required]
        [ProtoMember(10)]
        public int dailyBaseKey { get; set; }

        [ForeignKey("playerKey")]
        public PlayerDBEntity playerData { get; set; }

        [ProtoMember(20)] 
        [Required]
        public int playerKey { get; set; }
        
        /// <summary>
        /// The number of days counted so far for this player in the daily operation.
        /// </summary>
        [Required]
        [ProtoMember(30)]
        public int currentDays { get; set; }

        [ProtoMember(40)]
        [Required]
        public bool isTodaySignIn { get; set; }
    }
}
