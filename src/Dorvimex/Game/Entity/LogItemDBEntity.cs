/*
 * Maps one row of log_item, recording one item quantity change for a member, player and server at
 * logTime. A row holds whether it was a gain, the item id, the change values and their before and
 * after counterparts. It also holds the request type and four length-capped parameter strings.
 */
using System;
using System.Data.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace Dorvimex.Game.Entity {
    [Table("log_item")]
    public class LogItemDBEntity {
        public LogItemDBEntity() { }

        [Key]
        public Int32 logItemKey { get; set; }
        [Required]
        public Int64 operationCounter { get; set; }
        /// <summary>
        /// Each Index attribute names its own single-column index, so memberKey, playerKey,
        /// serverId, isGain and itemId are indexed separately; order 0 is the column's position
        /// within its index.
        /// </summary>
        [Required]
        [Index("memberKey", 0)]
        public Int32 memberKey { get; set; }
        [Required]
        [Index("playerKey", 0)]
        public Int32 playerKey { get; set; }
        [Required]
        [Index("serverId", 0)]
        public Int32 serverId { get; set; }
        [Required]
        public DateTime logTime { get; set; }
        [Required]
        [Index("isGain", 0)]
        public Boolean isGain { get; set; }
        [Required]
        [Index("itemId", 0)]
        public Int32 itemId { get; set; }
        /// <summary>
        /// Each group (change, before, after) pairs an Int32 Q column with a Single QP column; both
        /// are Required.
        /// </summary>
        [Required]
        public Int32 changeQ { get; set; }
        [Required]
        public Single changeQP { get; set; }
        [Required]
        public Int32 beforeQ { get; set; }
        [Required]
        public Single beforeQP { get; set; }
        [Required]
        public Int32 afterQ { get; set; }
        [Required]
        public Single afterQP { get; set; }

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
