/*
 * Defines the ArenaFinishFight request and response: the request ships an ArenaFightData plus the
 * page list, and the response returns a result code, new player data, an arena record and dropped
 * items. Both report the same op code and follow the create-then-Deserialize pattern, where
 * Deserialize copies each decoded member into this instance.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

using ProtoBuf;
using Dorvimex.Core.DataStructures;

using Dorvimex.Game.Utilities;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class ArenaFinishFightRequest : RequestBase
	{
		[ProtoMember(20)]
		public Dorvimex.Game.IngameData.ArenaFightData arenaFightData = new Dorvimex.Game.IngameData.ArenaFightData ();

		#region PageListInInheritedClass

		[ProtoMember(1)]
		private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();
		
		#endregion

		/// <summary>
		/// Kept private so outside code cannot build an empty request; CreateInstanceFromString and
		/// protobuf-net still use it.
		/// </summary>
		private ArenaFinishFightRequest ()
		{
			
		}

		/// <summary>
		/// Stores the caller's fight data by reference, so changes made to it before Serialize are
		/// included.
		/// </summary>
		public ArenaFinishFightRequest (ArenaFightData arenaFightData)
		{
			this.arenaFightData = arenaFightData;
		}

		#region Public_Methods

		public override byte Code
		{
			get{ return (byte)GameOPCode.ArenaFinishFight; }
		}
		public override string levelConstraintName
		{
			get{ return SubSystemType.ArenaPage.ToString(); }
		}
		public override List<DorvimexTuple<string, DateTime>> pageList
		{
			get { return _pageList; }
			set { _pageList = value; }
		}
		public override RequestBase CreateInstanceFromString (string str)
		{
			ArenaFinishFightRequest op = new ArenaFinishFightRequest ();
			op.Deserialize (str);
			return op;
		}
		public override string Serialize ()
		{
			return Serialize<ArenaFinishFightRequest> (this);
		}
		/// <summary>
		/// Both the fight data and the page list are replaced by the decoded object's instances,
		/// discarding the ones created by the field initializers.
		/// </summary>
		public override void Deserialize (string str)
		{
			ArenaFinishFightRequest op = Deserialize<ArenaFinishFightRequest> (str);
			if (op != null) {
				this.arenaFightData = op.arenaFightData;
				this.pageList = op.pageList;
			}
		}

		#endregion
	}

	[ProtoContract]
	public class ArenaFinishFightResponse : ResponseBase
	{

		[ProtoMember(10)]
		public GameOPResultCode result;
		[ProtoMember(20)]
		public Dorvimex.Game.Entity.PlayerDBEntity yourNewData = new Dorvimex.Game.Entity.PlayerDBEntity();
		[ProtoMember(30)]
		public Dorvimex.Game.Entity.ArenaRecordDBEntity record = new Dorvimex.Game.Entity.ArenaRecordDBEntity();
		/// <summary>
		/// A null or empty list is not written; on reading, the initializer's empty list remains,
		/// so receivers see an empty list rather than null.
		/// </summary>
		[ProtoMember(40)]
		public List<ItemDBEntity> dropItems = new List<ItemDBEntity>();

		private ArenaFinishFightResponse(){
			
		}
		public ArenaFinishFightResponse(GameOPResultCode result, Dorvimex.Game.Entity.PlayerDBEntity yourNewData, Dorvimex.Game.Entity.ArenaRecordDBEntity record, List<ItemDBEntity> dropItems)
		{
			this.result = result;
			this.yourNewData = yourNewData;
			this.record = record;
			this.dropItems = dropItems;
		}
		
		#region Public_Methods

		public override byte Code {
			get{ return (byte)GameOPCode.ArenaFinishFight; }
		}
		public override ResponseBase CreateInstanceFromString (string str)
		{
			ArenaFinishFightResponse op = new ArenaFinishFightResponse ();
			op.Deserialize (str);
			return op;
		}
		public override string Serialize ()
		{
			return Serialize<ArenaFinishFightResponse> (this);
		}
		public override void Deserialize (string str)
		{
			ArenaFinishFightResponse op = Deserialize<ArenaFinishFightResponse> (str);
			if (op != null) {
				this.result = op.result;
				this.yourNewData = op.yourNewData;
				this.record = op.record;
				this.dropItems = op.dropItems;
			}
		}
		
		#endregion
	}
}
