/*
 * Defines the protobuf request for operation code 205, the same code FreezePlayerResponse returns.
 * It carries a player key, a server id, a transaction id, a freeze flag and a RefundHandleState,
 * plus the page list that every request here stores at tag 1. Serialize encodes the whole object.
 * CreateInstanceFromString rebuilds one through the private constructor and Deserialize, which
 * copies each decoded field across.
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
	public class FreezePlayerRequest : RequestBase 
	{
		[ProtoMember(10)]
		public int playerKey;

        [ProtoMember(20)]
        public int serverId;

        [ProtoMember(30)]
        public string transactionId;
		
		[ProtoMember(40)]
		public bool isFreeze;

		[ProtoMember(50)]
		public RefundHandleState state;

		/// <summary>
		/// Starts as an empty list, so an instance made by either constructor has a non-null
		/// pageList until the setter replaces it. Tag 1 sits apart from the payload tags, which
		/// start at 10.
		/// </summary>
		[ProtoMember(1)]
		private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

		// 空構造給Deseializer用的, 一般Client端不這樣作
		private FreezePlayerRequest() : base() 
		{}

		public FreezePlayerRequest( int playerKey,
            int serverId,
			string transactionId,
			bool isFreeze,
			RefundHandleState state)
		{
			this.playerKey = playerKey;
            this.serverId = serverId;
			this.isFreeze = isFreeze;
			this.state = state;
			this.transactionId = transactionId;
        }
		// Should be a static value, represent the Opertion的ID
		public override byte Code 
		{
			get 
			{
				return 205;
			}
		}

		// 設定需要檢查的前置條件
		public override string levelConstraintName
		{ 
			get 
			{
				// Returns the enum member's name as text, so renaming NoConstraint in
				// SubSystemType changes this string.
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
			FreezePlayerRequest result = new FreezePlayerRequest();
			result.Deserialize(str);

			return result;
		}

		public override string Serialize()
		{
			return Serialize<FreezePlayerRequest>(this);	
		}

		public override void Deserialize(string str)
		{
			// The decoded object is a temporary; its five payload fields and its page list are
			// copied onto this instance. When decoding yields null, nothing is copied and every
			// field keeps its previous value.
			FreezePlayerRequest result = Deserialize<FreezePlayerRequest>(str);
			if(result != null)
			{
				this.playerKey = result.playerKey;
                this.serverId = result.serverId;
				this.isFreeze = result.isFreeze;
				this.state = result.state;
				this.transactionId = result.transactionId;
                this.pageList = result.pageList;
			}
		}
	}
}
