/*
 * Defines the protobuf request for operation code 7, answered by ParseMemeberResponse. It carries
 * two MemberDBEntity values, memberFrom and memberTo, and a list of extra strings, plus the page
 * list at tag 1. Serialize encodes all four. CreateInstanceFromString rebuilds the request through
 * the private constructor and Deserialize, which copies each field from the decoded object.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class ParseMemeberRequest : RequestBase
	{
		[ProtoMember(10)]
		public MemberDBEntity memberFrom;

		[ProtoMember(20)]
		public MemberDBEntity memberTo;

		/// <summary>
		/// There is no initializer here, unlike the page list, so additionalInfo is null until the
		/// constructor or Deserialize assigns it.
		/// </summary>
		[ProtoMember(30)]
		public List<string> additionalInfo;


		[ProtoMember(1)]
		private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

		// 空構造給Deseializer用的, 一般Client端不這樣作
		private ParseMemeberRequest() : base() 
		{}

		/// <summary>
		/// All three arguments are stored by reference without null checks, so the caller's objects
		/// and list are shared with this request.
		/// </summary>
		public ParseMemeberRequest(MemberDBEntity memberFrom, MemberDBEntity memberTo, List<string> additionalInfo) :base()
		{
			this.memberFrom = memberFrom;
			this.memberTo = memberTo;
			this.additionalInfo = additionalInfo;
		}
		
		// Should be a static value, represent the Opertion的ID
		public override byte Code 
		{
			get 
			{
				return 7;
			}
		}

		// 設定需要檢查的前置條件
		public override string levelConstraintName
		{ 
			get 
			{
				// Returns the NoConstraint enum member's name as a string.
				return SubSystemType.NoConstraint.ToString(); 
			}
		}

		public override RequestBase CreateInstanceFromString(string str)
		{
			ParseMemeberRequest result = new ParseMemeberRequest();
			result.Deserialize(str);

			return result;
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

		public override string Serialize()
		{
			return Serialize<ParseMemeberRequest>(this);	
		}

		public override void Deserialize(string str)
		{
			// Copies both members, the extra-info list and the page list from the decoded
			// temporary. A null decode leaves the members and additionalInfo null, and the page
			// list empty.
			ParseMemeberRequest result = Deserialize<ParseMemeberRequest>(str);
			if(result != null)
			{
                this.memberFrom = result.memberFrom;
                this.memberTo = result.memberTo;
				this.additionalInfo = result.additionalInfo;
                this.pageList = result.pageList;
			}
		}
	}
}
