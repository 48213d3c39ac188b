/*
 * Defines the request and response for the TranformAllExceedSoulGem lobby operation. The request
 * carries nothing but the page list. The response returns a result code, a list of ItemDBEntity
 * values and an int quantity. Both types encode through OperationBase.Serialize and rebuild from a
 * string through CreateInstanceFromString, which decodes a temporary instance and copies its
 * fields in Deserialize.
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
	public class TranformAllExceedSoulGemRequest : RequestBase {
        [ProtoBuf.ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

		private TranformAllExceedSoulGemRequest() {}

		public TranformAllExceedSoulGemRequest(int dummy) {}

		override public byte Code {
			get {
				return (byte)LobbyOpCode.TranformAllExceedSoulGem;
			}
		}

		override public string levelConstraintName {
			get {
				return SubSystemType.TranformAllExceedSoulGem.ToString ();
			}
		}
		
		public override List<DorvimexTuple<string, DateTime>> pageList {
			get { return this._pageList; }
			set { this._pageList = value; }
		}
		
		/// <summary>
		/// With only one tagged field, the rebuilt request differs from an empty one only in the
		/// page list it decodes.
		/// </summary>
		public override RequestBase CreateInstanceFromString(string str) {
			TranformAllExceedSoulGemRequest instance = new TranformAllExceedSoulGemRequest ();
			instance.Deserialize (str);
			return instance;
		}
		
		public override string Serialize () {
			return OperationBase.Serialize<TranformAllExceedSoulGemRequest> (this);
		}
		
		public override void Deserialize (string str) {
			var instance = OperationBase.Deserialize<TranformAllExceedSoulGemRequest> (str);
			if(null != instance) 
			{
				// pageList is the only field to copy. If the decode is null, the new instance
				// keeps its empty list.
				this.pageList = instance.pageList;
			}
		}
	}
	
	[ProtoBuf.ProtoContract]
	public class TranformAllExceedSoulGemResponse : ResponseBase {
		/// <summary>
		/// Tag numbers 10, 20 and 30 here do not follow declaration order. The tag, not the
		/// position, decides where each value sits on the wire.
		/// </summary>
		[ProtoBuf.ProtoMember(30)]
		public int dustItemQuantity;

		[ProtoBuf.ProtoMember(10)]
		public GameOPResultCode result = GameOPResultCode.Success;

        [ProtoBuf.ProtoMember(20)]
		public List<ItemDBEntity> sourceItems = new List<ItemDBEntity>();

		private TranformAllExceedSoulGemResponse() {}

		/// <summary>
		/// The parameter order is result, list, quantity, which differs from the field declaration
		/// order, so arguments must follow the constructor's order.
		/// </summary>
		public TranformAllExceedSoulGemResponse (GameOPResultCode result, List<ItemDBEntity> sourceItems, int dustItemQuantity)
		{
			this.result = result;
			this.sourceItems = sourceItems;
			this.dustItemQuantity = dustItemQuantity;
		}

		override public byte Code {
			get {
				return (byte)LobbyOpCode.TranformAllExceedSoulGem;
			}
		}
		
		public override ResponseBase CreateInstanceFromString(string str) {
			TranformAllExceedSoulGemResponse instance = new TranformAllExceedSoulGemResponse ();
			instance.Deserialize (str);
			return instance;
		}
		
		public override string Serialize () {
			return OperationBase.Serialize<TranformAllExceedSoulGemResponse> (this);
		}
		
		public override void Deserialize (string str)
		{
			var instance = OperationBase.Deserialize<TranformAllExceedSoulGemResponse> (str);
			if(null != instance) 
			{
				this.result = instance.result;
				this.sourceItems = instance.sourceItems;
				this.dustItemQuantity = instance.dustItemQuantity;
			}
		}
	}
}
