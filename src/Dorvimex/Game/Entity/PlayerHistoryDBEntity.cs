/*
 * Stores one player's accumulated history quantity for one history type and parameter id.
 * MissionController indexes these rows by type and then paramId, and only the type, paramId and
 * quantity are protobuf-serialized.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

using Dorvimex.Game.Utilities;

using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    [Table("player_history")]
    public class PlayerHistoryDBEntity
    {
        public PlayerHistoryDBEntity()
        {

        }

        [Key]
        public int key { get; set; }
        [ForeignKey("playerKey")]
        public PlayerDBEntity player { get; set; }
        public int playerKey { get; set; }

        [ProtoMember(10)]
        [Required]
        public PlayerHistroyType historyType { get; set; }
        [ProtoMember(20)]
        [Required]
        public int paramId { get; set; }
        /// <summary>
        /// A float, so fractional amounts accumulate; mission progress floors it to an int.
        /// </summary>
        [Required]
        [ProtoMember(30)]
        public float quantity { get; set; }
    }
}
