/*
 * Maps one row of the customer_service table to a protobuf contract. Each row records a question
 * type and content, a line id and a log time for a player key.
 */
using System;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dorvimex.Game.Entity{
	[ProtoContract]
	[Table("customer_service")]
	public class CustomerServiceDBEntity{
		public CustomerServiceDBEntity(){}
		[Key]
		[ProtoMember(10)]
		public Int32 id {get;set;}
		
		[ProtoMember(15)]
		public Int32 playerKey {get;set;}
		
		/// <summary>
		/// The StringLength limits cap the stored text at 100, 400 and 100 characters, and protobuf
		/// carries the same fields by tag number.
		/// </summary>
		[StringLength(100)]
		[ProtoMember(20)]
		public String questionType {get;set;}
		
		[ProtoMember(30)]
		[StringLength(400)]
		public String questionContent {get;set;}
		
		[ProtoMember(40)]
		[StringLength(100)]
		public String lineId{get;set;}
		
		[ProtoMember(50)]
		public DateTime logTime{get;set;}
	}
}
