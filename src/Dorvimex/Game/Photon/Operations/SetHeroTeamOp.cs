/*
 * Defines the request and response for the SetHeroTeam lobby operation, each carrying a
 * HeroTeamDBEntity. The request adds the page list and the response adds a result code. Encoding
 * goes through OperationBase.Serialize with the concrete type. CreateInstanceFromString decodes
 * into a fresh instance whose fields Deserialize copies from the decoded one.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoBuf.ProtoContract]
	public class SetHeroTeamRequest : RequestBase {
		[ProtoBuf.ProtoMember(1)]
		private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>> ();

		/// <summary>
		/// Initialized to a new HeroTeamDBEntity, so a request built by the private constructor has
		/// a team object rather than null. The public constructor replaces it with the caller's
		/// reference, which may be null.
		/// </summary>
		[ProtoBuf.ProtoMember(10)]
		public HeroTeamDBEntity heroTeam = new HeroTeamDBEntity();

		private SetHeroTeamRequest() {}

		public SetHeroTeamRequest(HeroTeamDBEntity heroTeam) {
			this.heroTeam = heroTeam;
		}

		override public byte Code {
			get {
				return (byte)LobbyOpCode.SetHeroTeam;
			}
		}
		
		/// <summary>
		/// Returns "NoConstraint", the enum member name, unlike the other requests here, which name
		/// a specific page.
		/// </summary>
		override public string levelConstraintName {
			get {
				return SubSystemType.NoConstraint.ToString ();
			}
		}
		
		public override List<DorvimexTuple<string, DateTime>> pageList {
			get { return this._pageList; }
			set { this._pageList = value; }
		}
		
		public override RequestBase CreateInstanceFromString(string str) {
			SetHeroTeamRequest instance = new SetHeroTeamRequest ();
			instance.Deserialize (str);
			return instance;
		}
		
		public override string Serialize () {
			return OperationBase.Serialize<SetHeroTeamRequest> (this);
		}
		
		public override void Deserialize (string str)
		{
			var instance = OperationBase.Deserialize<SetHeroTeamRequest> (str);
			if(null != instance) 
			{
				this.heroTeam = instance.heroTeam;
				this.pageList = instance.pageList;
			}
		}
	}
	
	[ProtoBuf.ProtoContract]
	public class SetHeroTeamResponse : ResponseBase {
		[ProtoBuf.ProtoMember(10)]
		public GameOPResultCode resultCode;
				
		[ProtoBuf.ProtoMember(20)]
		public HeroTeamDBEntity heroTeam = new HeroTeamDBEntity();
		private SetHeroTeamResponse() {}

		public SetHeroTeamResponse (GameOPResultCode resultCode, HeroTeamDBEntity heroTeam)
		{
			this.resultCode = resultCode;
			this.heroTeam = heroTeam;
		}

		override public byte Code {
			get {
				return (byte)LobbyOpCode.SetHeroTeam;
			}
		}
		
		public override ResponseBase CreateInstanceFromString(string str) {
			SetHeroTeamResponse instance = new SetHeroTeamResponse ();
			instance.Deserialize (str);
			return instance;
		}
		
		public override string Serialize () {
			return OperationBase.Serialize<SetHeroTeamResponse> (this);
		}
		
		public override void Deserialize (string str)
		{
			var instance = OperationBase.Deserialize<SetHeroTeamResponse> (str);
			// A null decode keeps the initial empty HeroTeamDBEntity and the zero resultCode.
			if(null != instance) 
			{
				this.resultCode = instance.resultCode;
				this.heroTeam = instance.heroTeam;
			}
		}
	}
}
