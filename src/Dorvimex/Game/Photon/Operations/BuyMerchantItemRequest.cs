/*
 * Carries a purchase request for a merchant: a merchant id and a list of int positions, plus the
 * tagged page list that every request here carries. A sender builds it with the public constructor
 * and calls Serialize. A receiver calls CreateInstanceFromString, which makes an empty instance
 * through the private constructor and lets Deserialize copy the decoded fields onto it.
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
	public class BuyMerchantItemRequest : RequestBase {
        /// <summary>
        /// Tag 1 puts this private list on the wire. Changing any tag number stops strings written
        /// with the old number from being read back into the same field.
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        [ProtoBuf.ProtoMember(10)]
		public string merchantId = string.Empty;

		[ProtoBuf.ProtoMember(20)]
		public List<int> posList = new List<int>();

		private BuyMerchantItemRequest() {}

		public BuyMerchantItemRequest(string merchantId, List<int> posList) {
			this.merchantId = merchantId;
			this.posList = posList;
		}

		override public byte Code {
			get {
				return (byte)LobbyOpCode.Bid;
			}
		}

		override public string levelConstraintName {
			get {
				return SubSystemType.MerchantPage.ToString ();
			}
		}
		
		public override List<DorvimexTuple<string, DateTime>> pageList {
			get { return this._pageList; }
			set { this._pageList = value; }
		}
		
		public override RequestBase CreateInstanceFromString(string str) {
			BuyMerchantItemRequest instance = new BuyMerchantItemRequest ();
			instance.Deserialize (str);
			return instance;
		}
		
		public override string Serialize () {
			return OperationBase.Serialize<BuyMerchantItemRequest> (this);
		}
		
		public override void Deserialize (string str) {
			var instance = OperationBase.Deserialize<BuyMerchantItemRequest> (str);
			if(null != instance) 
			{
				this.merchantId = instance.merchantId;
				this.posList = instance.posList;
				this.pageList = instance.pageList;
			}
		}
	}
}
