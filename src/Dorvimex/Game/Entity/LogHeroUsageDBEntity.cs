/*
 * Maps one row of log_hero_usage. The only constructor takes every value, stamps the local time
 * and replaces a missing stage id, so the Required stageId column is never given null or empty.
 */
using System;
using System.Data.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dorvimex.Game.Entity
{
    [Table("log_hero_usage")]
    public class LogHeroUsageDBEntity
    {
        public LogHeroUsageDBEntity(Int32 playerKey,
            Int32 serverId,
            Int32 heroId,
            String opName,
            Int32 currentMonsterLevel,
            String stageId)
        {
            this.playerKey = playerKey;
            this.serverId = serverId;
            this.heroId = heroId;
            this.opName = opName;
            // A null or empty stageId becomes "NoData". opName gets no such substitution, so a
            // null opName reaches its Required check unchanged.
            if (stageId == null || stageId == String.Empty)
                stageId = "NoData";
            this.stageId = stageId;
            this.currentMonsterLevel = currentMonsterLevel;
            // DateTime.Now is local time, so logTime depends on the host's time zone.
            this.logTime = DateTime.Now;
        }

        [Key]
        public Int32 logKey { get; set; }
        [Required]
        public Int32 playerKey { get; set; }
        [Required]
        public Int32 serverId { get; set; }
        [Required]
        public DateTime logTime { get; set; }
        [Required]
        public Int32 heroId { get; set; }
        [Required]
        public String opName { get; set; }
        [Required]
        public Int32 currentMonsterLevel { get; set; }
        [Required]
        public String stageId { get; set; }
    }
}
