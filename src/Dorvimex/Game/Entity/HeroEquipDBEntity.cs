/*
 * Database row of the hero_equip table that records one equipment slot of a hero: its position and
 * its enchant value. Only pos and enchantValue go into protobuf messages. The row key and the
 * owning hero key are stored only in the database.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

using Dorvimex.Core.Data;

using ProtoBuf;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    [Table("hero_equip")]
    public class HeroEquipDBEntity
    {
        public HeroEquipDBEntity()
        {

        }

        [Key]
        public int heroEquipKey { get; set; }

        [ForeignKey("heroKey")]
        public HeroDBEntity hero { get; set; }

        #region Property For Save Data

        [Required]
        public int heroKey { get; set; }

        [Required]
        [ProtoMember(10)]
        public int pos { get; set; }

        [Required]
        [ProtoMember(20)]
        public int enchantValue { get; set; }

        #endregion

        public override string ToString()
        {
            // Index {3} puts heroEquipKey first, e.g. "id=5 ,hero=2, pos=1, enchantValue=30".
            return string.Format("id={3} ,hero={0}, pos={1}, enchantValue={2}",
                heroKey,
                pos,
                enchantValue,
                
                this.heroEquipKey
                );
        }
    }
}
