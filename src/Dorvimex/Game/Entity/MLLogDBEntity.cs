/*
 * Maps one row of ml_log: an operation name, a response time and a JSON string of up to 5000
 * characters, tagged with member, player and server keys and a timestamp. The parameterless
 * constructor fills keys of 0 and the name "NoOpName". The PlayerData constructor copies the keys
 * through setBasicData. Both stamp the local time and store its millisecond part in a separate
 * column.
 */
using System;
using System.Data.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dorvimex.Game.Entity
{
    [Table("ml_log")]
    public class MLLogDBEntity
    {
        public MLLogDBEntity() {
            this.memberKey = 0;
            this.playerKey = 0;
            this.serverId = 0;
            this.opName = "NoOpName";
            this.logTime = DateTime.Now;
            // logMillisecond copies the millisecond component of logTime into its own column.
            this.logMillisecond = this.logTime.Millisecond;
        }
        public MLLogDBEntity(PlayerData pData) {
            // This path leaves opName, responseTime and jsonString unset, so opName must be
            // assigned before saving to pass its Required check.
            setBasicData(pData);
        }

        [Key]
        public Int32 logKey { get; set; }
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
        [Index("logTime", 0)]
        public DateTime logTime { get; set; }
        [Required]
        public Int32 logMillisecond { get; set; }
        [Required]
        [StringLength(60)]
        [Index("opName", 0)]
        public String opName { get; set; }
        [Required]
        public Double responseTime { get; set; }
        [Required]
        [StringLength(5000)]
        public String jsonString { get; set; }

        /// <summary>
        /// Dereferences pData.memberDBEntity and pData.playerDBEntity, so both must be non-null.
        /// Calling it again on an existing log overwrites the keys and restamps the time.
        /// </summary>
        public void setBasicData(PlayerData pData) {
            this.memberKey = pData.memberDBEntity.memberKey;
            this.playerKey = pData.playerDBEntity.playerKey;
            this.serverId = pData.playerDBEntity.serverId;
            this.logTime = DateTime.Now;
            this.logMillisecond = this.logTime.Millisecond;

        }
    }
}
