/*
 * Maps an XOperation_AccumPayment row in xo_extend_accum_payment, keyed by its own key and
 * serialized with protobuf. The row is tied through xOp_key to the generator it extends.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.XOperation
{
	#region XOperation_AccumPayment
	[Table("xo_extend_accum_payment")]
	// XOperation_AccumPayment
	[ProtoContract]
	public class XOperation_AccumPayment : DateTimeEventDataWithID<int>
	{
		public override int ID {
			get { return key; }
		}
		
		[Key]
		[ProtoMember(10)]
		public int key { get; set; }
		/// <summary>
		/// Navigation to the generator whose key equals xOp_key.
		/// </summary>
		[ForeignKey("xOp_key")]
		public XOperationGenerator xOperationGenerator { get; set; }
		
		[ProtoMember(20)]
		[Required]
		public int xOp_key { get; set; }
		
		[ProtoMember(30)]
		[Required]
		public int accumMainId { get; set; }
		
	}
	#endregion //class XOperation_AccumPayment
}
