/*
 * Per-player counterpart of the guild dungeon record, holding a dungeon id and checkpoint tied to
 * a player key instead of a guild. Only playerKey, dungeonId and checkPoint carry ProtoMember
 * tags; the row key and the player navigation stay database-only.
 */
using ProtoBuf;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.Entity
{
    [Table("guild_dungeon_person")]
    [ProtoBuf.ProtoContract]
    public class GuildDungeonPersonDBEntity
    {
        public GuildDungeonPersonDBEntity(){}

        [Key]
        public int dungeonKey { get; set; }
        [ForeignKey("playerKey")]
        public PlayerDBEntity player { get; set; }
        [ProtoMember(10)]
        public int? playerKey { get; set; }
        [ProtoMember(20)]
        [Required]
        public string dungeonId { get; set; }
        [ProtoMember(30)]
        [Required]
        public int checkPoint { get; set; }
    }
}
