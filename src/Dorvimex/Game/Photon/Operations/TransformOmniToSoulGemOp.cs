/*
 * Defines the request and response for the TransformOmniToSoulGem lobby operation. The request
 * sends an item id and a quantity with the page list. The response returns a result code, an item
 * id and a quantity. Each type encodes itself through OperationBase.Serialize and is rebuilt by
 * CreateInstanceFromString, which decodes a temporary instance and has Deserialize copy its
 * fields.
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
	public class TransformOmniToSoulGemRequest : RequestBase {
		[ProtoBuf.ProtoMember(10)]
		public int itemId;

		[ProtoBuf.ProtoMember(20)]
		public int quantity;

		[ProtoBuf.ProtoMember(1)]
		private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>> ();

		private TransformOmniToSoulGemRequest() {}

		/// <summary>
		/// Both ints are stored unchecked, so a quantity of 0 or below is sent as given.
		/// </summary>
		public TransformOmniToSoulGemRequest(int itemId, int quantity) {
			this.itemId = itemId;
			this.quantity = quantity;
		}

		override public byte Code {
			get {
				return (byte)LobbyOpCode.TransformOmniToSoulGem;
			}
		}

		/// <summary>
		/// Returns "TransformOmniToSoulGem", the enum member name, which matches the name of the
		/// LobbyOpCode member this request uses.
		/// </summary>
		override public string levelConstraintName {
			get {
				return SubSystemType.TransformOmniToSoulGem.ToString ();
			}
		}
		
		public override List<DorvimexTuple<string, DateTime>> pageList {
			get { return this._pageList; }
			set { this._pageList = value; }
		}
		
		public override RequestBase CreateInstanceFromString(string str) {
			TransformOmniToSoulGemRequest instance = new TransformOmniToSoulGemRequest ();
			instance.Deserialize (str);
			return instance;
		}
		
		public override string Serialize () {
			return OperationBase.Serialize<TransformOmniToSoulGemRequest> (this);
		}
		
		public override void Deserialize (string str) {
			var instance = OperationBase.Deserialize<TransformOmniToSoulGemRequest> (str);
			if(null != instance) 
			{
				this.itemId = instance.itemId;
				this.quantity = instance.quantity;
				this.pageList = instance.pageList;
			}
		}
	}
	
	[ProtoBuf.ProtoContract]
	public class TransformOmniToSoulGemResponse : ResponseBase {
		/// <summary>
		/// Starts as Success; the public constructor and Deserialize both overwrite it.
		/// </summary>
		[ProtoBuf.ProtoMember(10)]
		public GameOPResultCode result = GameOPResultCode.Success;

		[ProtoBuf.ProtoMember(20)]
		public int itemId;

		[ProtoBuf.ProtoMember(30)]
		public int quantity;

		private TransformOmniToSoulGemResponse() {}

		/// <summary>
		/// Request and response both hold itemId and quantity. In the response they sit at tags 20
		/// and 30, while the request uses 10 and 20 and puts the page list at 1.
		/// </summary>
		public TransformOmniToSoulGemResponse (GameOPResultCode result, int itemId, int quantity)
		{
			this.result = result;
			this.itemId = itemId;
			this.quantity = quantity;
		}

		override public byte Code {
			get {
				return (byte)LobbyOpCode.TransformOmniToSoulGem;
			}
		}
		
		public override ResponseBase CreateInstanceFromString(string str) {
			TransformOmniToSoulGemResponse instance = new TransformOmniToSoulGemResponse ();
			instance.Deserialize (str);
			return instance;
		}
		
		public override string Serialize () {
			return OperationBase.Serialize<TransformOmniToSoulGemResponse> (this);
		}
		
		public override void Deserialize (string str) {
			var instance = OperationBase.Deserialize<TransformOmniToSoulGemResponse> (str);
			// A null decode leaves result at Success and both ints at 0.
			if(null != instance) 
			{
				this.result = instance.result;
				this.itemId = instance.itemId;
				this.quantity = instance.quantity;
			}
		}
	}
}
