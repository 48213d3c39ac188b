/*
 * Stores one hero's awakening state as a table row tied to a hero by heroKey; only tier, Level and
 * rank go into protobuf, and totalLevel is computed rather than saved.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using ProtoBuf;

namespace Dorvimex.Game.Entity {
    [ProtoContract()]
	[Table("hero_awaken")]
	public class HeroAwakenEquipDBEntity {
        public HeroAwakenEquipDBEntity() {
		}

        [Key]
        public int heroAwakenKey { get; set; }

        [ForeignKey("heroKey")]
        public HeroDBEntity hero { get; set; }
        [Required]
        public int heroKey { get; set; }



        [ProtoMember(10)]
        [Required]
        public int tier { get; set; }
        [Required]
        [ProtoMember(20)]
        public int Level { get; set; }

        [Required]
        [ProtoMember(30)]
        public int rank { get; set; }

        [NotMapped]
        public int totalLevel {
            get
            {
                // Each rank counts as ten levels, so rank 2 with Level 3 gives 23.
                return rank * 10 + Level;
            }
        }
    }
}
