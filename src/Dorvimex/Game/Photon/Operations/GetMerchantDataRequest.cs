/*
 * Requests data for one or more merchants, identified by id. Serialize encodes the whole object.
 * Deserialize copies the id list and the page list from a decoded copy, and
 * CreateInstanceFromString applies that to a blank instance. Its level constraint name is
 * MerchantPage, the same one the refresh request uses.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// 要求商人資料
	/// </summary>
	[ProtoContract]
	public class GetMerchantDataRequest : RequestBase
	{
		[ProtoMember(1)]
		private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();
		
		/// <summary>
		/// Starts empty; an empty list asks for no merchants.
		/// </summary>
		[ProtoMember(10)]
		public List<string> merchantIdList = new List<string>();
		
		private GetMerchantDataRequest() {}
		
		public GetMerchantDataRequest(List<string> merchantIdList)
		{
			// The list reference is kept as given, not copied.
			this.merchantIdList = merchantIdList;
		}

		
		public override byte Code
		{
			get { return (byte)GameOPCode.GetMerchantDataRequest; }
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
			GetMerchantDataRequest tmpSelf = new GetMerchantDataRequest();
			tmpSelf.Deserialize(str);
			return tmpSelf;
		}
		
		public override string Serialize ()
		{
			return Serialize<GetMerchantDataRequest>(this);
		}
		
		public override void Deserialize(string str)
		{
			GetMerchantDataRequest tmpResult = Deserialize<GetMerchantDataRequest>(str);
			// On a null decode, the empty id and page lists remain.
			if(tmpResult != null){
				this.merchantIdList = tmpResult.merchantIdList;
				this.pageList = tmpResult.pageList;
			}
		}

	}
}
