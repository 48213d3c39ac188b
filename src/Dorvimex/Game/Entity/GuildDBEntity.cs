/*
 * Maps the guild table row and its protobuf form: identity, server, name, emblem picture names,
 * announcement, join rules, member count and progression values. Clone gives a shallow copy, and
 * ToString gives a comma-separated summary.
 */
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.Entity
{
    [Table("guild")]
    [ProtoContract]
    public class GuildDBEntity : ICloneable
    {
        [ProtoMember(10)]
        [Key]
        public Int32 guildKey { get; set; }
        [ProtoMember(20)]
        public Int32 serverId { get; set; }

        [ProtoMember(30)]
        [Required]
        [StringLength(100)]
        public string guildName { get; set; }

        [ProtoMember(40)]
        [Required]
        [StringLength(100)]
        public string guildPicFrontName { get; set; }

        [ProtoMember(50)]
        [Required]
        [StringLength(100)]
        public string guildPicBackName { get; set; }

        [ProtoMember(60)]
        [Required]
        [StringLength(300)]
        public string guildAnnounce { get; set; }

        [ProtoMember(70)]
        public Int32 minimumLevel { get; set; }
        [ProtoMember(80)]
        public GuildJoinType guildJoinType { get; set; }

        [ProtoMember(90)]
        public Int32 currentMembers { get; set; }
        [ProtoMember(100)]
        public Int32 activePoints { get; set; }

        [ProtoMember(110)]
        public Int32 guildExp { get; set; }
        [ProtoMember(120)]
        public Int32 guildLevel { get; set; }

         


        /// <summary>
        /// Shallow copy: each property value is copied as it stands, and because strings are
        /// immutable, the copy's text cannot be altered through the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Writes the key, name, both picture names, join type and announcement in that order.
        /// serverId, the counts, exp and level are left out, and text values are written unquoted.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0},{1},{2},{3},{4},{5}", this.guildKey, this.guildName, this.guildPicFrontName,
                this.guildPicBackName, guildJoinType.ToString(), guildAnnounce);
        }

    }
}
