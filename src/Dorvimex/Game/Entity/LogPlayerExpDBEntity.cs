/*
 * Maps one row of log_player_exp, recording one player experience gain for a member, player and
 * server at logTime. A row holds the gain and the total experience, level and experience value
 * before and after. It also holds a request type and four parameter strings. Its columns match
 * log_hero_change without the hero id and change type.
 */
using System;
using System.Data.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dorvimex.Game.Entity
{
    [Table("log_player_exp")]
    public class LogPlayerExpDBEntity
    {
        public LogPlayerExpDBEntity() { }

        /// <summary>
        /// Apart from this key, only requestType and param1 to param4 may be null; they are capped
        /// at 50 and 100 characters.
        /// </summary>
        [Key]
        public Int32 logPExpKey { get; set; }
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
        public Int32 gainValue { get; set; }
        [Required]
        public Int32 fromTotalExp { get; set; }
        [Required]
        public Int32 fromLevel { get; set; }
        [Required]
        public Int32 fromExpValue { get; set; }
        [Required]
        public Int32 toTotalExp { get; set; }
        [Required]
        public Int32 toLevel { get; set; }
        [Required]
        public Int32 toExpValue { get; set; }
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
