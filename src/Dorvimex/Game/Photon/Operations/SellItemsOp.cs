/*
 * Defines the request and response for the SellItems lobby operation. The request sends a list of
 * ItemDBEntity values with the page list. The response sends an overall result, a gold total and a
 * per-item result map keyed by ItemDBEntity. Each type serializes itself through OperationBase and
 * rebuilds from a string by decoding a temporary instance and copying its fields onto a new one.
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
	public class SellItemsRequest : RequestBase
	{
        [ProtoBuf.ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        [ProtoBuf.ProtoMember(10)]
		public List<ItemDBEntity> sellItemList = new List<ItemDBEntity>();

		private SellItemsRequest() {}

		public SellItemsRequest(List<ItemDBEntity> sellItemList) {
			this.sellItemList = sellItemList;
		}

		override public byte Code {
			get {
				return (byte)LobbyOpCode.SellItems;
			}
		}

		override public string levelConstraintName {
			get {
				return SubSystemType.ItemPage.ToString ();
			}
		}
		
		public override List<DorvimexTuple<string, DateTime>> pageList {
			get { return this._pageList; }
			set { this._pageList = value; }
		}
		
		/// <summary>
		/// Trace: a string from a request built with two items decodes to a temporary instance with
		/// two entries. The new instance takes that list and the page list, and is returned holding
		/// two items.
		/// </summary>
		public override RequestBase CreateInstanceFromString(string str) {
			SellItemsRequest instance = new SellItemsRequest ();
			instance.Deserialize (str);
			return instance;
		}
		
		public override string Serialize () {
			return OperationBase.Serialize<SellItemsRequest> (this);
		}
		
		public override void Deserialize (string str) {
			var instance = OperationBase.Deserialize<SellItemsRequest> (str);
			if(null != instance) 
			{
				this.sellItemList = instance.sellItemList;
				this.pageList = instance.pageList;
			}
		}
	}
	
	[ProtoBuf.ProtoContract]
	public class SellItemsResponse : ResponseBase
	{
        [ProtoBuf.ProtoMember(20)]
		public int totalGolds;

        /// <summary>
        /// Starts as Success, so a response made by the private constructor reports Success until
        /// Deserialize replaces it.
        /// </summary>
        [ProtoBuf.ProtoMember(10)]
		public GameOPResultCode result = GameOPResultCode.Success;

		/// <summary>
		/// Each item can carry its own result code in addition to the overall result. Lookups by
		/// key rely on ItemDBEntity's equality.
		/// </summary>
		[ProtoBuf.ProtoMember(30)]
		public Dictionary<ItemDBEntity, GameOPResultCode> sellItemResult = new Dictionary<ItemDBEntity, GameOPResultCode> ();
		private SellItemsResponse() {}

		public SellItemsResponse (GameOPResultCode result, int totalGolds, Dictionary<ItemDBEntity, GameOPResultCode> sellItemResult)
		{
			this.result = result;
			this.totalGolds = totalGolds;
			this.sellItemResult = sellItemResult;
		}

		override public byte Code {
			get {
				return (byte)LobbyOpCode.SellItems;
			}
		}
		
		public override ResponseBase CreateInstanceFromString(string str) {
			SellItemsResponse instance = new SellItemsResponse ();
			instance.Deserialize (str);
			return instance;
		}
		
		public override string Serialize () {
			return OperationBase.Serialize<SellItemsResponse> (this);
		}
		
		public override void Deserialize (string str) {
			var instance = OperationBase.Deserialize<SellItemsResponse> (str);
			if(null != instance) 
			{
				this.result = instance.result;
				this.totalGolds = instance.totalGolds;
				this.sellItemResult = instance.sellItemResult;
			}
		}
	}
}
