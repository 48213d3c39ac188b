/*
 * Records one player's progress in a periodic bonus, in the period_Bonus table and in protobuf
 * form. Each row holds the period id, claim counts, current and available days, whether today's
 * bonus was taken, and cash pay counts.
 */
using ProtoBuf;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;



namespace Dorvimex.Game.Entity
{
	[Table("period_Bonus")]
	[ProtoContract]
	public class PeriodBonusDBEntity
	{
		public PeriodBonusDBEntity(){}

		[Key]
		[ProtoMember(10)]
		public Int32 key { get; set; }
		
		/// <summary>
		/// The player link comes from the playerKey foreign key. Neither the key nor the navigation
		/// property is a ProtoMember, so the protobuf form does not say which player the row
		/// belongs to.
		/// </summary>
		[ForeignKey("playerKey")]
		public PlayerDBEntity player {get;set;}
		
		public Int32 playerKey { get; set; }
		

		[ProtoMember(20)]
		public String periodId { get; set; }

		[ProtoMember(25)]
		public Int32 count { get; set; }

		[ProtoMember(30)]
		public Int32 currentDays { get; set; }

		[ProtoMember(40)]
		public Int32 avalibleDays { get; set; }

		[ProtoMember(50)]
		public bool isAquireToday { get; set; }
		
		[ProtoMember(60)]
		public Int32 totalGainCount { get; set; }
		
		[ProtoMember(70)]
		public Int32 cashPayCount { get; set; }
	}
}
