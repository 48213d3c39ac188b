/*
 * Database row of the log_campaign table that records one stage run's statistics, along with the
 * member, player and server it belongs to. The row can also be sent as a protobuf message.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using Dorvimex.Core.Data;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [Table("log_campaign")]
    [ProtoContract]
    public class LogCampaignDBEntity
    {
        #region DB Entity Relationship
        [Key]
        public int logKey { get; set; }
        #endregion

        #region Property For Save Data

        [Required]
        [ProtoMember(10)]
        public int memberKey { get; set; }

        [Required]
        [ProtoMember(20)]
        public int playerKey { get; set; }

        [Required]
        [ProtoMember(30)]
        public int serverId { get; set; }

        [Required]
        [ProtoMember(40)]
        public DateTime logTime { get; set; }

        /// <summary>
        /// Protobuf numbers 50 to 110 differ from the numbers LogCampaignObject uses for the same
        /// statistics, so a serialized LogCampaignObject does not decode into these properties.
        /// </summary>
        [Required]
        [ProtoMember(50)]
        public string stageId{ get; set; } 

        [Required]
        [ProtoMember(60)]
        public long MaxChain{ get; set; } 

        [Required]
        [ProtoMember(70)]
        public long FeverCount{ get; set; }

        [Required]
        [ProtoMember(80)]
        public long MaxSingleDamage{ get; set; } 

        [Required]
        [ProtoMember(90)]
        public long TotalDamage{ get; set; } 

        [Required]
        [ProtoMember(100)]
        public long CubeCount{ get; set; } 

        [Required]
        [ProtoMember(110)]
        public bool isCoop{ get; set; }
        #endregion

        public LogCampaignDBEntity()
        {

        }

        /// <summary>
        /// Copies only the stage statistics. memberKey, playerKey, serverId and logTime keep their
        /// current values and have to be set separately.
        /// </summary>
        public void setData(LogCampaignObject logCampaignObject)
        {
            this.stageId = logCampaignObject.stageId;
            this.MaxChain = logCampaignObject.MaxChain;
            this.FeverCount = logCampaignObject.FeverCount;
            this.MaxSingleDamage = logCampaignObject.MaxSingleDamage;
            this.TotalDamage = logCampaignObject.TotalDamage;
            this.CubeCount = logCampaignObject.CubeCount;
            this.isCoop = logCampaignObject.isCoop;
        }
    }
}
