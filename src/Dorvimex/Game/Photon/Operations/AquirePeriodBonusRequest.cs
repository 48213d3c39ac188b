/*
 * Asks the server to grant a timed bonus named by periodId. Unlike the friend-invite requests, its
 * level constraint name is NoConstraint. Serialize encodes the whole object. Deserialize pulls
 * periodId and the page list from a decoded copy, and CreateInstanceFromString runs that on a
 * blank instance.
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
	/// 要求領取時間獎勵
	/// </summary>
	[ProtoContract]
	public class AquirePeriodBonusRequest : RequestBase
	{
		[ProtoMember(1)]
		private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();
		
		/// <summary>
		/// periodId starts empty, so a blank instance, or one whose decode returned null, names no
		/// period.
		/// </summary>
		[ProtoMember(10)]
		public string periodId = string.Empty;
		
		private AquirePeriodBonusRequest() {}
		
		public AquirePeriodBonusRequest(string periodId)
		{
			this.periodId = periodId;
		}

		
		public override byte Code
		{
			// The explicit cast keeps only the low eight bits, so the GameOPCode value must lie in
			// 0 to 255 to reach the wire unchanged.
			get { return (byte)GameOPCode.AquirePeriodBonusRequest; }
		}

		public override string levelConstraintName {
			get {
				return SubSystemType.NoConstraint.ToString();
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
			AquirePeriodBonusRequest tmpSelf = new AquirePeriodBonusRequest();
			tmpSelf.Deserialize(str);
			return tmpSelf;
		}
		
		public override string Serialize ()
		{
			return Serialize<AquirePeriodBonusRequest>(this);
		}
		
		public override void Deserialize(string str)
		{
			AquirePeriodBonusRequest tmpResult = Deserialize<AquirePeriodBonusRequest>(str);
			// When the decode returns null, nothing is overwritten.
			if(tmpResult != null){
				this.periodId = tmpResult.periodId;
				this.pageList = tmpResult.pageList;
			}
		}

	}
}
