/*
 * Persists how many times a player has bought each VIP gift, in table "vip_gift". It links to the
 * player through `playerKey` and serializes with protobuf.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
	[System.ComponentModel.DataAnnotations.Schema.Table("vip_gift")]
	[ProtoContract]
	public class VIPGiftDBEntity
	{
		public VIPGiftDBEntity()
		{
		}

		[Key]
		[ProtoMember(10)]
		public int vipGiftKey {get;set;}


		[ForeignKey("playerKey")]
		public PlayerDBEntity playerDBEntity { get; set; }

		[Required]
		[ProtoMember(20)]
		public int playerKey { get; set; }

		[Required]
		[ProtoMember(30)]
		public int vipGiftId {get;set;}

		[Required]
		[ProtoMember(40)]
		public int buyCount {get;set;}

	}
}
