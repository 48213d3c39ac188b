/*
 * Defines the protobuf request for operation code 8, matched by GetServerStatusResponse. It has no
 * payload of its own; only the page list at tag 1 is encoded. A round trip is Serialize, then
 * CreateInstanceFromString, which decodes into a fresh instance and copies pageList across.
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
	public class GetServerStatusRequest : RequestBase 
	{
		[ProtoMember(1)]
		private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

		// 空構造給Deseializer用的, 一般Client端不這樣作
		private GetServerStatusRequest() : base() 
		{}

		/// <summary>
		/// The int argument is never stored. This constructor exists so callers outside the class
		/// can create the request, because the parameterless one is private.
		/// </summary>
		public GetServerStatusRequest(int dummy) : base()
		{
		}
		
		// Should be a static value, represent the Opertion的ID
		public override byte Code 
		{
			get 
			{
				return 8;
			}
		}
		
		// 設定需要檢查的前置條件
		public override string levelConstraintName
		{ 
			get 
			{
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
			GetServerStatusRequest result = new GetServerStatusRequest();
			result.Deserialize(str);
			
			return result;
		}
		
		public override string Serialize()
		{
			return Serialize<GetServerStatusRequest>(this);	
		}
		
		public override void Deserialize(string str)
		{
			// The decoded page list replaces the instance's own list reference. On a null decode,
			// the empty list from the field initializer stays.
			GetServerStatusRequest result = Deserialize<GetServerStatusRequest>(str);
			if(result != null)
			{
				this.pageList = result.pageList;
			}
		}
	}
}
