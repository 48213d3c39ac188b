/*
 * Stores per-server state. This covers an optional gatekeeper team, timestamps for arena, season,
 * guild mission and payment activity updates, the real-PVP season number and the server status.
 * Static server settings are not stored; excelData looks them up from the server table by serverId
 * on every read.
 */
using ProtoBuf;
using System;
using Dorvimex.Game.Utilities;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    [Table("server")]
    public class ServerDBEntity
    {

        public ServerDBEntity() { }

        [Key]
        [ProtoMember(10)]
        [Required]
        public int serverKey { get; set; }

        [Required]
        [ProtoMember(15)]
        public int serverId { get; set; }

        [ForeignKey("gateKeeperHeroTeamKey")]
        public HeroTeamDBEntity gateKeeperHeroTeam { get; set; }

        /// <summary>
        /// Nullable, so a server may have no gatekeeper team.
        /// </summary>
        [ProtoMember(20)]
        public int? gateKeeperHeroTeamKey { get; set; }

        [Required]
        [ProtoMember(30)]
        public DateTime arenaUpdateTime { get; set; }

        [Required]
        [ProtoMember(35)]
        public DateTime arenaOpenTime { get; set; }

        [Required]
        [ProtoMember(40)]
        public DateTime previousRefreshSeasonTime { get; set; }

        [ProtoMember(50)]
        [Required]
        public DateTime guildMissionUpdateTime { get; set; }

        [ProtoMember(60)]
        [Required]
        public DateTime realPVPLastSeasonTime { get; set; }
        
        [ProtoMember(70)]
        [Required]
        public int realPVPSeason { get; set; }

        [ProtoMember(80)]
        [Required]
        public ServerStatus status { get; set; }

        [Required]
        [ProtoMember(90)]
        public DateTime serverActiveTime { get; set; }

        [Required]
        [ProtoMember(100)]
        public DateTime paymentActivityUpdateTime { get; set; }

        [ProtoMember(110)]
        [Required]
        public int paymentActivityId { get; set; }

        /// <summary>
        /// Limited to at most six characters, and the sub id below has the same limit.
        /// </summary>
        [ProtoMember(120)]
        [Required]
        [StringLength(6)]
        public string paymentActivityMainId { get; set; }

        [ProtoMember(130)]
        [Required]
        [StringLength(6)]
        public string paymentActivitySubId { get; set; }

        [NotMapped]
        public ServerDataExcelEntity excelData
        {
            get
            {
                // Keyed by serverId, not by the primary key serverKey.
                return DataWithIDManager<ServerDataExcelEntity, int>.Instance.GetDataByID(serverId);
            }
        }

        public override string ToString()
        {
            return serverId + " " + excelData.getName + " " + previousRefreshSeasonTime.ToString();
        }
    }
}
