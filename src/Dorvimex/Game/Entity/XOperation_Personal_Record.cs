/*
 * Per-player status for one operation, stored in xo_data_personal and serialized with protobuf.
 * xopBaseKey and playerKey are the foreign keys to the operation base and the player, and status
 * holds an XOperationStatus value.
 */
using ProtoBuf;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using UnityEngine;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    [Table("xo_data_personal")]
    [ProtoContract]
    public class XOperation_Personal_Record
    {
        public XOperation_Personal_Record(){}

        /// <summary>
        /// The key has no ProtoMember and is not serialized; only the database uses it.
        /// </summary>
        [Required]
        [Key]
        public int key { get; set; }

        [ForeignKey("xopBaseKey")]
        public XOperationBase xopBase { get; set; }

        [ProtoMember(10)]
        [Required]
        public int xopBaseKey { get; set; }

        [ForeignKey("playerKey")]
        public PlayerDBEntity playerData { get; set; }

        [Required]
        [ProtoMember(20)]
        public int playerKey { get; set; }

        [ProtoMember(30)]
        [Required]
        public XOperationStatus status { get; set; }
    }
}
