/*
 * Shared state of one operation's leaderboard, stored in xo_status_leaderboard and serialized with
 * protobuf. It records when the ranking was last updated and whether it is final, and links to the
 * operation base through xopBaseKey.
 */
using System;
using ProtoBuf;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using UnityEngine;
using Dorvimex.Game.XOperation;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    [Table("xo_status_leaderboard")]
    public class XOperation_LeaderBoard_Status
    {
        public XOperation_LeaderBoard_Status(){}

        /// <summary>
        /// The key is used only by the database, since it has no ProtoMember.
        /// </summary>
        [Key]
        [Required]
        public int key { get; set; }

        [ForeignKey("xopBaseKey")]
        public XOperationBase xopBase { get; set; }

        [ProtoMember(10)]
        [Required]
        public int xopBaseKey { get; set; }

        [Required]
        [ProtoMember(20)]
        public DateTime lastUpdateTime { get; set; }

        [ProtoMember(30)]
        [Required]
        public bool isFinal { get; set; }
    }
}
