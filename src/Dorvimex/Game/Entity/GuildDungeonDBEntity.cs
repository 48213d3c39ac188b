/*
 * Records how far a guild has reached in one dungeon, as a dungeon id and a checkpoint. dungeonKey
 * and the guild navigation have no ProtoMember, so only guildKey, dungeonId and checkPoint are
 * serialized.
 */
using ProtoBuf;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    [Table("guild_dungeon")]
    public class GuildDungeonDBEntity
    {
        public GuildDungeonDBEntity()
        { }

        [Key]
        public int dungeonKey { get; set; }

        [ForeignKey("guildKey")]
        public GuildDBEntity guild { get; set; }

        [ProtoMember(10)]
        public int? guildKey { get; set; }

        [Required]
        [ProtoMember(30)]
        public string dungeonId { get; set; }

        [ProtoMember(40)]
        [Required]
        public int checkPoint { get; set; }
    }
}
