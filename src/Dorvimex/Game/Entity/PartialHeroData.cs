/*
 * A protobuf-only hero snapshot holding an id, experience, rank and star values.
 */
using System;
using ProtoBuf;

namespace Dorvimex.Game.Entity{
	[ProtoContract]
	[ProtoInclude(602,typeof(PlayerSummitArenaData))]
	public class PartialHeroData {
		public PartialHeroData (Int32 id, Int32 exp, Int32 rank, Int32 star){
			heroId = id;
			this.exp = exp;
			this.rank = rank;
			this.star = star;
		}

		/// <summary>
		/// The parameterless constructor is kept for deserialization, which fills the properties by
		/// tag afterwards.
		/// </summary>
		public PartialHeroData (){
		}

		[ProtoMember(10)]
		public Int32 heroId {get;set;}

		[ProtoMember(20)]
		public Int32 exp {get;set;}
		
		[ProtoMember(30)]
		public Int32 rank {get;set;}
		
		[ProtoMember(40)]
		public Int32 star {get;set;}
	}
}
