/*
 * Describes one row of the auto_reward table, which is also a protobuf contract. It holds an
 * amount, a normal reward count and an amount already received, all tied to a machine code.
 */
using System;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dorvimex.Game.Entity{
	[Table("auto_reward")]
	[ProtoContract]
	public class AutoRewardDBEntity{
		public AutoRewardDBEntity(){}
		[Key]
		[ProtoMember(10)]
		public Int32 rewardKey {get;set;}
		
		[ProtoMember(20)]
		public String machineCode {get;set;}
		
		[ProtoMember(30)]
		public Int32 amount {get;set;}
		
		[ProtoMember(40)]
		public Int32 normalRewardCount {get;set;}
		
		[ProtoMember(50)]
		public Int32 alreadyGotAmount {get;set;}
		
		/// <summary>
		/// Nullable, so a row can exist without a player key set.
		/// </summary>
		[ProtoMember(60)]
		public Int32? playerKey {get;set;}
	}
}
