/*
 * Maps an xo_extend_gacha row that names a gacha under the generator referenced by xOp_key. Its ID
 * is the row's own key, so several gacha rows can belong to one generator.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.XOperation
{
	[ProtoContract]
	[Table("xo_extend_gacha")]
	public class XOperation_Gacha : DateTimeEventDataWithID<int>
	{
		public override int ID {
			get { return key; }
		}
		
		[Key]
		[ProtoMember(10)]
		public int key { get; set; }
		[ForeignKey("xOp_key")]
		public XOperationGenerator xOperationGenerator { get; set; }
		
		[ProtoMember(20)]
		[Required]
		public int xOp_key { get; set; }
		
		[ProtoMember(30)]
		[StringLength(500)]
		[Required]
		public string gachaName { get; set; }

		[ProtoMember(40)]
		public bool isSpecialEntry { get; set; }
	}
}
