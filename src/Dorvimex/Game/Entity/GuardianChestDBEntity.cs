/*
 * Database and protobuf entity for a player's guardian chest group, storing its current count and
 * the time of the previous charge.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.IngameData;
using ProtoBuf;
using UnityEngine;

namespace Dorvimex.Game.Entity
{
    [ProtoContract, Table("guardian_chest")]
    public class GuardianChestDBEntity
    {
        [Key]
        public int chestKey { get; set; }

        /// <summary>
        /// player and playerKey form the foreign key pair; only chestGroupId, currentCount and
        /// previousChargeTime go over protobuf.
        /// </summary>
        [ForeignKey("playerKey")]
        public PlayerDBEntity player { get; set; }
        public int playerKey { get; set; }

        [ProtoMember(20), Required]
        public int chestGroupId { get; set; }

        [ProtoMember(30), Required]
        public int currentCount { get; set; }

        [ProtoMember(40), Required]
        public DateTime previousChargeTime { get; set; }

    }
}
