/*
 * Stores one player's milk gift state as a sequence counter and the next time it should update.
 * The key and player link exist only in the database, while sequenceCounter and nextUpdateTime are
 * also protobuf-serialized under tags 10 and 20.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    [Table("milk_gift_personal_record")]
    public class MilkGiftPersonalRecordDBEntity
    {
        public MilkGiftPersonalRecordDBEntity()
        {

        }

        [Key]
        public  int key { get; set; }
        [ForeignKey("playerKey")]
        public PlayerDBEntity player { get; set; }
        public int playerKey { get; set; }

        [ProtoMember(10)]
        [Required]
        public int sequenceCounter { get; set; }
        [ProtoMember(20)]
        [Required]
        public DateTime nextUpdateTime { get; set; }
    }
}
