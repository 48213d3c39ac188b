/*
 * Stores one gift code in the gift_code_entry table. It is linked to its category through
 * categoryId and to the player who took it through the nullable takenPlayerKey.
 */
using System;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dorvimex.Game.Entity
{
	[Table("gift_code_entry")]
	[ProtoContract]
	public class GiftCodeEntryDBEntity
	{
		public GiftCodeEntryDBEntity(){}
		
		[ProtoMember(10)]
		[Key]
		public Int32 id {get;set;}
		
		/// <summary>
		/// The navigation properties carry no ProtoMember attribute, so only the key integers
		/// travel in the protobuf form.
		/// </summary>
		[ForeignKey("categoryId")]
		public GiftCodeCategoryDBEntity category {get;set;}
		
		[ProtoMember(20)]
		public Int32 categoryId {get;set;}
		
		[StringLength(100)]
		[ProtoMember(30)]
		public String code {get;set;}
		
		[ForeignKey("takenPlayerKey")]
		public PlayerDBEntity takenPlayer {get;set;}
		
		/// <summary>
		/// When this key is null, takenPlayer has no related row.
		/// </summary>
		[ProtoMember(40)]
		public Int32? takenPlayerKey {get;set;}
	}
}
