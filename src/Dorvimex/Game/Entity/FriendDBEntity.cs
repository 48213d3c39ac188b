/*
 * Stores one row of the friend table and its protobuf form. It links two player keys with an
 * AddFriendState value.
 */
using System;
using ProtoBuf;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity{
	[Table("friend")]
	[ProtoContract]
	public class FriendDBEntity{
		public FriendDBEntity(){}

		[ProtoMember(10)]
		[Key]
		public Int32 friendKey { get; set; }
			
		/// <summary>
		/// The two player columns are plain integers with no foreign key attributes, so this class
		/// alone does not tie them to player rows.
		/// </summary>
		[ProtoMember(20)]
		public Int32 player1 { get; set; }
	
		[ProtoMember(30)]
		public Int32 player2 { get; set; }

		[ProtoMember(40)]
		public AddFriendState state { get; set; }
	}
}
