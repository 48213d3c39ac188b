/*
 * Maps one enchant on a hero to the enchant table and to protobuf. The key and hero link stay in
 * the database only, while the enchant id, attribute type, param and added value are serialized
 * under tags 10 to 40.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
	[ProtoBuf.ProtoContract]
	[Table("enchant")]
	public class EnchantDBEntity
	{
		#region Property

		[Key]
		public int enchantKey { get; set; }

		[ForeignKey("heroKey")]
		public HeroDBEntity hero { get; set; }

		[Required]
		public int heroKey { get; set; }

        [Required]
        [ProtoBuf.ProtoMember(10)]
		public int enchantId { get; set; }

		[ProtoBuf.ProtoMember(20)]
		[Required]
		public AttributeType type { get; set; }

		[Required]
		[ProtoBuf.ProtoMember(30)]
		public float param { get; set; }

		[ProtoBuf.ProtoMember(40)]
		[Required]
		public float addValue { get; set; }
		#endregion Property
	}
}
