/*
 * Links one player, keyed by playerKey, to an optional guild and records their position and
 * contribution count. leaveGuildTime is stored in the database but has no ProtoMember, so it never
 * travels in protobuf messages.
 */
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.Entity
{
    [ProtoBuf.ProtoContract]
    [Table("guild_member")]
    public class GuildMemberDBEntity
    {
        public GuildMemberDBEntity()
        {
        }

        [ForeignKey("playerKey")]
        public PlayerDBEntity player { get; set; }

        [Key]
        [ProtoMember(10)]
        public int playerKey { get; set; }

        [ForeignKey("guildKey")]
        public GuildDBEntity guild { get; set; }

        /// <summary>
        /// Nullable, so a member row can exist without a guild.
        /// </summary>
        [ProtoMember(20)]
        public Int32? guildKey { get; set; }

        [ProtoMember(30)]
        [Required]
        public GuildPositionType guildPosition { get; set; }

        [Required]
        [ProtoMember(35)]
        public int guildContributionCount { get; set; }

        [Required]
        public DateTime leaveGuildTime { get; set; }

        /// <summary>
        /// 公会赛的对手HeroKey
        /// </summary>
        [ProtoMember(60)]      
        public Int32? rivalHeroKey { get; set; }

        /// <summary>
        /// Neither stored nor serialized; only rivalHeroKey persists, and nothing in this class
        /// fills this object.
        /// </summary>
        [NotMapped]
        public HeroDBEntity rivalHero { get; set; }

    }
}
