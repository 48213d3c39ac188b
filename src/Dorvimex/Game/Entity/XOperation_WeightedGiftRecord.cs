/*
 * Stores one weighted-gift log entry for a player under an operation: the gift id, normal and rare
 * puzzle site values, the log time and a duplicate point count.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using Dorvimex.Game.XOperation;
using ProtoBuf;


namespace Dorvimex.Game.Entity
{
    [ProtoContract]
	[Table ("xo_record_weighted_gift")]
	public class XOperation_WeightedGiftRecord
	{
		public XOperation_WeightedGiftRecord ()
		{
		}
		[Key]
		[Required]
		public int key {get;set;}

		/// <summary>
		/// The key and navigation properties carry no ProtoMember, so serialized copies hold only
		/// the foreign key values and the logged data.
		/// </summary>
		[ForeignKey ("xOp_key")]
		public XOperationBase xOperationBase {get;set;}
		[Required]
        [ProtoMember(10)]
		public int xOp_key {get;set;}

		[ForeignKey ("playerKey")]
		public PlayerDBEntity playerData { get; set; }
        [ProtoMember(20)]
		[Required]
		public int playerKey { get; set; }

        [ProtoMember(30)]
		[Required]
		public int giftId{ get; set; }
        [ProtoMember(40)]
		[Required]
		public int normalPuzzleSite { get; set; }
        [ProtoMember(50)]
		[Required]
		public int rarePuzzleSite{ get; set; }
        [ProtoMember(60)]
		[Required]
		public DateTime logTime {get;set;}

		[Required]
		[ProtoMember(70)]
		public int duplicatePoint {get;set;}
	}
}
