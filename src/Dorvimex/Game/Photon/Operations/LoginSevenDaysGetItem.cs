/*
 * Defines the request and response for the LoginSevenDaysGetItem lobby operation. The request
 * names a day as an int alongside the page list. The response returns a result code, one
 * ItemDBEntity and a list of ints. Both follow the same round trip: Serialize encodes the concrete
 * type through OperationBase, and CreateInstanceFromString builds an empty instance and has
 * Deserialize copy each decoded field onto it.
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
	public class LoginSevenDaysGetItemRequest : RequestBase {
		[ProtoBuf.ProtoMember(10)]
		public int day;

		[ProtoBuf.ProtoMember(1)]
		private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

		private LoginSevenDaysGetItemRequest() {}

		/// <summary>
		/// The day is stored unchecked, so zero or negative values are sent as given.
		/// </summary>
		public LoginSevenDaysGetItemRequest(int day) {
			this.day = day;
		}

		override public byte Code {
			get {
				return (byte)LobbyOpCode.LoginSevenDaysGetItem;
			}
		}

		/// <summary>
		/// Returns "LoginSevenDays", the enum member name as text.
		/// </summary>
		override public string levelConstraintName {
			get {
				return SubSystemType.LoginSevenDays.ToString ();
			}
		}
		
		public override List<DorvimexTuple<string, DateTime>> pageList {
			get { return this._pageList; }
			set { this._pageList = value; }
		}
		
		public override RequestBase CreateInstanceFromString(string str) {
			LoginSevenDaysGetItemRequest instance = new LoginSevenDaysGetItemRequest ();
			instance.Deserialize (str);
			return instance;
		}
		
		public override string Serialize () {
			return OperationBase.Serialize<LoginSevenDaysGetItemRequest> (this);
		}
		
		public override void Deserialize (string str) {
			var instance = OperationBase.Deserialize<LoginSevenDaysGetItemRequest> (str);
			if(null != instance) 
			{
				this.day = instance.day;
				this.pageList = instance.pageList;
			}
		}
	}
	
	[ProtoBuf.ProtoContract]
	public class LoginSevenDaysGetItemResponse : ResponseBase {
        [ProtoBuf.ProtoMember(10)]
		public GameOPResultCode resultCode;

        /// <summary>
        /// Has no initializer, so it is null until the public constructor or Deserialize assigns
        /// it, and it stays null if the assigned value is null.
        /// </summary>
        [ProtoBuf.ProtoMember(20)]
		public ItemDBEntity gainItem;

        /// <summary>
        /// Unlike the lists in the other response types, this one has no initializer, so an
        /// instance from the private constructor holds null here.
        /// </summary>
        [ProtoBuf.ProtoMember(30)]
		public List<int> loginSevenDays;

		private LoginSevenDaysGetItemResponse() {}

		public LoginSevenDaysGetItemResponse (GameOPResultCode resultCode, ItemDBEntity gainItem, List<int> loginSevenDays)
		{
			this.resultCode = resultCode;
			this.gainItem = gainItem;
			this.loginSevenDays = loginSevenDays;
		}

		override public byte Code {
			get {
				return (byte)LobbyOpCode.LoginSevenDaysGetItem;
			}
		}
		
		public override ResponseBase CreateInstanceFromString(string str) {
			LoginSevenDaysGetItemResponse instance = new LoginSevenDaysGetItemResponse ();
			instance.Deserialize (str);
			return instance;
		}
		
		public override string Serialize () {
			return OperationBase.Serialize<LoginSevenDaysGetItemResponse> (this);
		}
		
		public override void Deserialize (string str) {
			var instance = OperationBase.Deserialize<LoginSevenDaysGetItemResponse> (str);
			if(null != instance) 
			{
				this.resultCode = instance.resultCode;
				this.gainItem = instance.gainItem;
				this.loginSevenDays = instance.loginSevenDays;
			}
		}
	}
}
