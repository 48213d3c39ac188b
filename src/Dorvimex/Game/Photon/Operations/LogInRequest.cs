/*
 * Defines the protobuf request for operation code 2, answered by LogInResponse. It sends a
 * MemberDBEntity, a server id, a first-tutorial flag, a list of extra strings and a legacyCode
 * string, plus the page list at tag 1. The public constructor replaces a null member with a new
 * MemberDBEntity. Deserialize copies every field from the decoded object and then replaces a null
 * addtionalInfo with an empty list.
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
	public class LogInRequest : RequestBase
	{
        [ProtoMember(10)]
		public MemberDBEntity member;

		[ProtoMember(20)]
		public int serverId;

		[ProtoMember(30)]
		public bool isShowFirstTutorial;

		[ProtoMember(1)]
		private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

		/// <summary>
		/// Tag 35 sits between 30 and 40. Field numbers, not declaration order, identify values on
		/// the wire, so new tags can be placed between existing ones.
		/// </summary>
		[ProtoMember(35)]
		public List<string> addtionalInfo = new List<string>();
		
		[ProtoMember(40)]
		public string legacyCode = string.Empty;

		// 空構造給Deseializer用的, 一般Client端不這樣作
		private LogInRequest() : base() 
		{}

		/// <summary>
		/// With legacyCode omitted, the default argument is "", so legacyCode is empty rather than
		/// null.
		/// </summary>
		public LogInRequest(MemberDBEntity member, int serverId, bool isShowFirstTutorial, List<string> addtionalInfo, string legacyCode = "") :base()
		{
			this.member = member;
			this.serverId = serverId;

			// Ensures member is non-null after construction: passing null becomes a fresh
			// MemberDBEntity.
			if(this.member == null)
			{
				this.member = new MemberDBEntity();
			}

			this.isShowFirstTutorial = isShowFirstTutorial;
			this.addtionalInfo = addtionalInfo;
			this.legacyCode = legacyCode;
		}
		
		// Should be a static value, represent the Opertion的ID
		public override byte Code 
		{
			get 
			{
				return 2;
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

		public override RequestBase CreateInstanceFromString(string str)
		{
			LogInRequest result = new LogInRequest();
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
			return Serialize<LogInRequest>(this);	
		}

		public override void Deserialize(string str)
		{
			LogInRequest result = Deserialize<LogInRequest>(str);
			if(result != null)
			{
                this.member = result.member;
				this.serverId = result.serverId;
				this.isShowFirstTutorial = result.isShowFirstTutorial;
				this.legacyCode = result.legacyCode;
				this.addtionalInfo = result.addtionalInfo;
                this.pageList = result.pageList;

				// After a successful decode addtionalInfo is never left null. For example, a
				// message that carries no tag-35 entries and decodes with a null list ends with an
				// empty list instead.
				if(this.addtionalInfo == null)
				{
					this.addtionalInfo = new List<string>();
				}
			}
		}
	}
}
