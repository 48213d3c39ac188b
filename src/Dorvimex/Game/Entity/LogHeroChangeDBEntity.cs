/*
 * Maps one row of the log_hero_change table through Entity Framework data annotations. Each row
 * records a member, player and server, a log time, a hero id, a change type and a gain value, plus
 * the hero's total experience, level and experience value before and after. Every numeric, enum
 * and time column is Required; only the request type and the four parameter strings may be null.
 */
using System;
using System.Data.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dorvimex.Game.Entity
{
    [Table("log_hero_change")]
    public class LogHeroChangeDBEntity
    {
        public LogHeroChangeDBEntity() { }

        /// <summary>
        /// logItemKey is the only key column; the table has no indexes of its own.
        /// </summary>
        [Key]
        public Int32 logItemKey { get; set; }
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
        public HeroChangeType changeType { get; set; }
        [Required]
        public Int32 heroId { get; set; }
        [Required]
        public Int32 gainValue { get; set; }
        [Required]
        public Int32 fromTotalExp { get; set; }
        [Required]
        public Int32 fromLevel { get; set; }
        [Required]
        public Int32 fromExpValue { get; set; }
        /// <summary>
        /// The to* trio mirrors the from* trio, so one row holds both sides of the change; no
        /// property here ties toTotalExp to fromTotalExp plus gainValue.
        /// </summary>
        [Required]
        public Int32 toTotalExp { get; set; }
        [Required]
        public Int32 toLevel { get; set; }
        [Required]
        public Int32 toExpValue { get; set; }
        /// <summary>
        /// Entity Framework validation on save rejects a requestType over 50 characters and any
        /// param over 100.
        /// </summary>
        [StringLength(50)]
        public String requestType { get; set; }
        [StringLength(100)]
        public String param1 { get; set; }
        [StringLength(100)]
        public String param2 { get; set; }
        [StringLength(100)]
        public String param3 { get; set; }
        [StringLength(100)]
        public String param4 { get; set; }
    }
}
