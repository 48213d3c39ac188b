/*
 * Defines the protobuf request for operation code 5, paired with IosPurchaseVerifyResponse. It
 * sends a Receipt string under tag 10 alongside the page list at tag 1. Serialize encodes it.
 * CreateInstanceFromString rebuilds it through the private constructor followed by Deserialize,
 * which copies both fields across.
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
	public class IosPurchaseVerifyRequest : RequestBase 
	{
		[ProtoMember(10)]
		public string Receipt;

		[ProtoMember(1)]
		private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

		// 空構造給Deseializer用的, 一般Client端不這樣作
		private IosPurchaseVerifyRequest() : base() 
		{}

		/// <summary>
		/// The receipt text is stored exactly as given, including null.
		/// </summary>
		public IosPurchaseVerifyRequest(string receipt) :base()
		{
			Receipt = receipt;
		}

		// Should be a static value, represent the Opertion的ID
		public override byte Code 
		{
			get 
			{
				return 5;
			}
		}	

		// 設定需要檢查的前置條件
		public override string levelConstraintName
		{ 
			get 
			{
				// Returns the enum member name NoConstraint as a string.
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
			IosPurchaseVerifyRequest result = new IosPurchaseVerifyRequest();
			result.Deserialize(str);

			return result;
		}

		public override string Serialize()
		{
			return Serialize<IosPurchaseVerifyRequest>(this);	
		}

		public override void Deserialize(string str)
		{	
			// Replaces Receipt and the page list reference with the decoded values. On a null
			// decode, Receipt stays null and the initializer's empty list remains.
			IosPurchaseVerifyRequest result = Deserialize<IosPurchaseVerifyRequest>(str);
			if(result != null)
			{
				this.Receipt = result.Receipt;
				this.pageList = result.pageList;
			}
		}
	}
}
