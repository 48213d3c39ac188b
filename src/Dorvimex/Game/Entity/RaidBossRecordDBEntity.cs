/*
 * Stores one attack on a raid boss: who attacked, the attacker's level, the damage dealt, the team
 * used as a string, and the time of the attack. bossKey links the record to its boss row.
 */
using ProtoBuf;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.XOperation;
namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    [Table("raid_boss_record")]
    public class RaidBossRecordDBEntity
    {
        public RaidBossRecordDBEntity() { }

        [Key]
        [ProtoMember(10)]
        public int recordKey { get; set; }

        [ForeignKey("bossKey")]
        public RaidBossDBEntity raidBoss { get; set; }

        [ProtoMember(12)]
        public int bossKey { get; set; }

        [Required]
        [ProtoMember(15)]
        public int attackerKey { get; set; }

        [Required]
        [ProtoMember(20)]
        public string attackerNickName { get; set; }

        [ProtoMember(30)]
        [Required]
        public int attackerLevel { get; set; }

        [ProtoMember(40)]
        [Required]
        public long damage { get; set; }

        [ProtoMember(50)]
        [Required]
        public string usingTeamString { get; set; }

        [Required]
        [ProtoMember(60)]
        public DateTime attackTime { get; set; }

        /// <summary>
        /// RaidBossDBEntity.isAbleToGetReward reads this flag from the first record that matches
        /// the attacker.
        /// </summary>
        [Required]
        [ProtoMember(70)]
        public bool isAbleToGetReward { get; set; }
    }
}
