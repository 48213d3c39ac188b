/*
 * Defines the request and response for the GearForge lobby operation, and both report that same
 * code from Code. The request sends a list of ItemDBEntity values plus the page list. The response
 * returns an overall result, a gold amount and a per-item result map. Each type round-trips
 * through OperationBase: Serialize encodes this instance, and CreateInstanceFromString decodes
 * into a new instance and copies its fields over.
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
	public class CombineItemsRequest : RequestBase {
        [ProtoBuf.ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        [ProtoBuf.ProtoMember(10)]
		public List<ItemDBEntity> itemList = new List<ItemDBEntity>();

		private CombineItemsRequest() {}

		public CombineItemsRequest(List<ItemDBEntity> itemList) {
			this.itemList = itemList;
		}

		override public byte Code {
			get {
				return (byte)LobbyOpCode.GearForge;
			}
		}

		override public string levelConstraintName {
			get {
				return SubSystemType.CombinePage.ToString ();
			}
		}
		
		public override List<DorvimexTuple<string, DateTime>> pageList {
			get { return this._pageList; }
			set { this._pageList = value; }
		}
		
		/// <summary>
		/// Works from an existing instance because the parameterless constructor is private. If
		/// decoding yields null, the returned object keeps its empty itemList and pageList.
		/// </summary>
		public override RequestBase CreateInstanceFromString(string str) {
			CombineItemsRequest instance = new CombineItemsRequest ();
			instance.Deserialize (str);
			return instance;
		}
		
		public override string Serialize () {
			return OperationBase.Serialize<CombineItemsRequest> (this);
		}
		
		public override void Deserialize (string str)
		{
			var instance = OperationBase.Deserialize<CombineItemsRequest> (str);
			if(null != instance) 
			{
				// The decoded lists are assigned by reference, not copied, so the returned object
				// shares them with the temporary decoded instance.
				this.itemList = instance.itemList;
				this.pageList = instance.pageList;
			}
		}
	}
	
	[ProtoBuf.ProtoContract]
	public class CombineItemsResponse : ResponseBase {
        [ProtoBuf.ProtoMember(20)]
		public int requireGold;

        [ProtoBuf.ProtoMember(10)]
		public GameOPResultCode result = GameOPResultCode.Success;

		/// <summary>
		/// Keys are ItemDBEntity objects, so after decoding they are new instances. Finding an
		/// entry with some other ItemDBEntity depends on how that type defines equality.
		/// </summary>
		[ProtoBuf.ProtoMember(30)]
		public Dictionary<ItemDBEntity, GameOPResultCode> itemResult = new Dictionary<ItemDBEntity, GameOPResultCode>();
		private CombineItemsResponse() {}

		public CombineItemsResponse (GameOPResultCode result, int requireGold, Dictionary<ItemDBEntity, GameOPResultCode> itemResult)
		{
			this.result = result;
			this.requireGold = requireGold;
			this.itemResult = itemResult;
		}

		override public byte Code {
			get {
				return (byte)LobbyOpCode.GearForge;
			}
		}
		
		public override ResponseBase CreateInstanceFromString(string str) {
			CombineItemsResponse instance = new CombineItemsResponse ();
			instance.Deserialize (str);
			return instance;
		}
		
		public override string Serialize () {
			return OperationBase.Serialize<CombineItemsResponse> (this);
		}
		
		public override void Deserialize (string str)
		{
			var instance = OperationBase.Deserialize<CombineItemsResponse> (str);
			if(null != instance) 
			{
				this.result = instance.result;
				this.requireGold = instance.requireGold;
				this.itemResult = instance.itemResult;
			}
		}
	}
}
