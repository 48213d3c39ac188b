/*
 * Defines the request and response for the UseItemOp lobby operation. The request carries an item
 * id, a quantity and the page list. The response carries a result code and lists of ItemDBEntity
 * and SigilDBEntity values. Each type encodes itself with OperationBase.Serialize and decodes with
 * CreateInstanceFromString, which fills a fresh instance by copying fields from the decoded one in
 * Deserialize.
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
	public class ConsumeItemToPlayerRequest : RequestBase {
		[ProtoBuf.ProtoMember(10)]
		public int itemid;

		[ProtoBuf.ProtoMember(20)]
		public int quantity;

		[ProtoBuf.ProtoMember(1)]
		private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>> ();

		private ConsumeItemToPlayerRequest() {}

		/// <summary>
		/// No range check is made here: any int, including zero or a negative value, is stored and
		/// sent as given.
		/// </summary>
		public ConsumeItemToPlayerRequest(int itemid, int quantity) {
			this.itemid = itemid;
			this.quantity = quantity;
		}

		override public byte Code {
			get {
				return (byte)LobbyOpCode.UseItemOp;
			}
		}

		/// <summary>
		/// Returns the enum member name as text, here "ItemPage", which is the same value
		/// SellItemsRequest uses.
		/// </summary>
		override public string levelConstraintName {
			get {
				return SubSystemType.ItemPage.ToString ();
			}
		}
		
		public override List<DorvimexTuple<string, DateTime>> pageList {
			get { return this._pageList; }
			set { this._pageList = value; }
		}
		
		public override RequestBase CreateInstanceFromString(string str) {
			ConsumeItemToPlayerRequest instance = new ConsumeItemToPlayerRequest ();
			instance.Deserialize (str);
			return instance;
		}
		
		public override string Serialize () {
			return OperationBase.Serialize<ConsumeItemToPlayerRequest> (this);
		}
		
		public override void Deserialize (string str)
		{
			var instance = OperationBase.Deserialize<ConsumeItemToPlayerRequest> (str);
			// If the decode returns null, itemid and quantity stay 0 and pageList stays empty.
			if(null != instance) 
			{
				this.itemid = instance.itemid;
				this.quantity = instance.quantity;
				this.pageList = instance.pageList;
			}
		}
	}
	
	[ProtoBuf.ProtoContract]
	public class ConsumeItemToPlayerResponse : ResponseBase {
		/// <summary>
		/// Has no initializer, so an instance made by the private constructor holds the enum's zero
		/// value until Deserialize overwrites it.
		/// </summary>
		[ProtoBuf.ProtoMember(10)]
		public GameOPResultCode result;
				
		[ProtoBuf.ProtoMember(20)]
		public List<ItemDBEntity> getItems = new List<ItemDBEntity>();

		[ProtoBuf.ProtoMember(30)]
		public List<SigilDBEntity> getSigils = new List<SigilDBEntity>();

		private ConsumeItemToPlayerResponse() {}

		public ConsumeItemToPlayerResponse(GameOPResultCode result, List<ItemDBEntity> getItems, List<SigilDBEntity> getSigils)
		{
			this.result = result;
			this.getItems = getItems;
			this.getSigils = getSigils;
		}

		override public byte Code {
			get {
				return (byte)LobbyOpCode.UseItemOp;
			}
		}
		
		public override ResponseBase CreateInstanceFromString(string str) {
			ConsumeItemToPlayerResponse instance = new ConsumeItemToPlayerResponse ();
			instance.Deserialize (str);
			return instance;
		}
		
		public override string Serialize () {
			return OperationBase.Serialize<ConsumeItemToPlayerResponse> (this);
		}
		
		public override void Deserialize (string str)
		{
			var instance = OperationBase.Deserialize<ConsumeItemToPlayerResponse> (str);
			if(null != instance) 
			{
				this.result = instance.result;
				this.getItems = instance.getItems;
				this.getSigils = instance.getSigils;
			}
		}
	}
}
