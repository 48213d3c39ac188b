/*
 * Stores one keyed row of system-wide counters, which here is only the number of remaining mails.
 */
using ProtoBuf;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    [Table("system_data")]
    public class SystemDataDBEntity
    {
        public SystemDataDBEntity() { }

        [Required]
        [ProtoMember(10)]
        [Key]
        public int key { get; set; }

        [Required]
        [ProtoMember(20)]
        public int remainMails { get; set; }
    }
}
