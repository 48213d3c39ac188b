/*
 * Maps one row of log_hero_equip, keyed by logHeroEquipKey. Each row records a hero id, a hero
 * rank, an equip position and an equip item id for one member, player and server at logTime. Every
 * other column is Required.
 */
using System;
using System.Data.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace Dorvimex.Game.Entity
{
    [Table("log_hero_equip")]
    public class LogHeroEquipDBEntity
    {
        public LogHeroEquipDBEntity() { }

        [Key]
        public Int32 logHeroEquipKey { get; set; }
        [Required]
        public Int64 operationCounter { get; set; }
        [Required]
        public Int32 memberKey { get; set; }
        [Required]
        public Int32 playerKey { get; set; }
        [Required]
        public Int32 serverId { get; set; }
        [Required]
        public DateTime logTime { get; set; }
        [Required]
        public Int32 heroId { get; set; }
        [Required]
        public Int32 heroRank { get; set; }
        [Required]
        public Int32 equipPos { get; set; }
        [Required]
        public Int32 equipItemId { get; set; }

    }
}
