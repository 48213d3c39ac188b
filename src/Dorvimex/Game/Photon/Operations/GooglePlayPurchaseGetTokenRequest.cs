/*
 * Defines the protobuf request for operation code 3, paired with
 * GooglePlayPurchaseGetTokenResponse. Apart from the page list at tag 1 it has no fields, so the
 * encoded message carries only page data. CreateInstanceFromString and Deserialize rebuild it by
 * copying pageList from the decoded object.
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
	public class GooglePlayPurchaseGetTokenRequest : RequestBase 
	{
		[ProtoMember(1)]
		private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();
		
		// 空構造給Deseializer用的, 一般Client端不這樣作
		private GooglePlayPurchaseGetTokenRequest() : base() 
		{}
		
		/// <summary>
		/// The int argument is not stored anywhere. The constructor only gives outside callers a
		/// public way to build the request, since the parameterless one is private.
		/// </summary>
		public GooglePlayPurchaseGetTokenRequest(int redundantInt) :base()
		{}
		
		// Should be a static value, represent the Opertion的ID
		public override byte Code 
		{
			get 
			{
				return 3;
			}
		}	
		
		// 設定需要檢查的前置條件
		public override string levelConstraintName
		{ 
			get 
			{
				// Returns the enum name NoConstraint as a string.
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
			GooglePlayPurchaseGetTokenRequest result = new GooglePlayPurchaseGetTokenRequest();
			result.Deserialize(str);
			
			return result;
		}
		
		public override string Serialize()
		{
			return Serialize<GooglePlayPurchaseGetTokenRequest>(this);	
		}
		
		public override void Deserialize(string str)
		{
			// The decoded page list replaces this one. On a null decode, the empty initializer
			// list is kept.
			GooglePlayPurchaseGetTokenRequest result = Deserialize<GooglePlayPurchaseGetTokenRequest>(str);
			if(result != null)
			{
				this.pageList = result.pageList;
			}
		}
	}
}
