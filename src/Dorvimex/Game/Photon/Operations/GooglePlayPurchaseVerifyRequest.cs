/*
 * Defines the protobuf request for operation code 4, answered by GooglePlayPurchaseVerifyResponse.
 * It sends a PurchaseData string under tag 10 and the page list under tag 1. Serialize encodes
 * both fields. CreateInstanceFromString rebuilds the request through the private constructor, and
 * Deserialize copies both fields from the decoded object.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class GooglePlayPurchaseVerifyRequest : RequestBase 
	{
		[ProtoMember(10)]
		public string PurchaseData;

		[ProtoMember(1)]
		private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();
		
		// 空構造給Deseializer用的, 一般Client端不這樣作
		private GooglePlayPurchaseVerifyRequest() : base() 
		{}
		
		/// <summary>
		/// Keeps purchaseData exactly as passed, with no checking, so null or empty text is encoded
		/// as it is.
		/// </summary>
		public GooglePlayPurchaseVerifyRequest(string purchaseData) :base()
		{
			PurchaseData = purchaseData;
		}
		
		// Should be a static value, represent the Opertion的ID
		public override byte Code 
		{
			get 
			{
				return 4;
			}
		}	
		
		// 設定需要檢查的前置條件
		public override string levelConstraintName
		{ 
			get 
			{
				// Returns the name of the NoConstraint enum member as text.
				return SubSystemType.NoConstraint.ToString(); 
			}
		}
		
		// page相關的資訊
		public override List<DorvimexTuple<string, DateTime>> pageList
		{ 
			get 
			{
				return  _pageList;
			}
			
			set
			{
				_pageList = value;
			}
		}
		
		public override RequestBase CreateInstanceFromString(string str)
		{
			GooglePlayPurchaseVerifyRequest result = new GooglePlayPurchaseVerifyRequest();
			result.Deserialize(str);
			
			return result;
		}
		
		public override string Serialize()
		{
			return Serialize<GooglePlayPurchaseVerifyRequest>(this);	
		}
		
		public override void Deserialize(string str)
		{
			// Copies PurchaseData and the page list reference from the decoded temporary. A null
			// decode leaves PurchaseData null and the page list empty.
			GooglePlayPurchaseVerifyRequest result = Deserialize<GooglePlayPurchaseVerifyRequest>(str);
			if(result != null)
			{
				this.PurchaseData = result.PurchaseData;
				this.pageList = result.pageList;
			}
		}
	}
}
