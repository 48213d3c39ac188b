/*
 * Asks the server to refresh one merchant's stock for a payment, sending the merchant id and the
 * refresh count that will follow. Serialize encodes the whole object. Deserialize copies both
 * fields and the page list from a decoded copy, and CreateInstanceFromString applies that to a
 * blank instance. Its level constraint name is MerchantPage.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// 花費金額刷新商人
	/// </summary>
	[ProtoContract]
	public class PayForRefreshMerchantRequest : RequestBase
	{
		[ProtoMember(1)]
		private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();
		
		[ProtoMember(10)]
		public string merchantId = string.Empty;
		
		/// <summary>
		/// An int with no initializer, so a blank instance sends 0.
		/// </summary>
		[ProtoMember(20)]
		public int nextRefreshCount;
		
		private PayForRefreshMerchantRequest() {}
		
		public PayForRefreshMerchantRequest(string merchantId, int nextRefreshCount)
		{
			this.merchantId = merchantId;
			// Both values are stored exactly as passed; nothing here checks the id or the count.
			this.nextRefreshCount = nextRefreshCount;
		}

		
		public override byte Code
		{
			get { return (byte)GameOPCode.PayForRefreshMerchantRequest; }
		}

		public override string levelConstraintName {
			get {
				return SubSystemType.MerchantPage.ToString();
			}
		}
		
		public override List<DorvimexTuple<string, DateTime>> pageList {
			get {
				return _pageList;
			}
			set {
				_pageList = value;
			}
		}
		
		public override RequestBase CreateInstanceFromString (string str)
		{
			PayForRefreshMerchantRequest tmpSelf = new PayForRefreshMerchantRequest();
			tmpSelf.Deserialize(str);
			return tmpSelf;
		}
		
		public override string Serialize ()
		{
			return Serialize<PayForRefreshMerchantRequest>(this);
		}
		
		public override void Deserialize(string str)
		{
			PayForRefreshMerchantRequest tmpResult = Deserialize<PayForRefreshMerchantRequest>(str);
			// A null decode keeps the empty id, a count of 0 and the empty page list.
			if(tmpResult != null){
				this.merchantId = tmpResult.merchantId;
				this.nextRefreshCount = tmpResult.nextRefreshCount;
				this.pageList = tmpResult.pageList;
			}
		}

	}
}
