/*
 * Asks whether a milk gift package can be bought, carrying an optional payment id and a sequence
 * counter. Serialize encodes the whole object. Deserialize copies paymentId, sequenceCounter and
 * the page list from a decoded copy, and CreateInstanceFromString uses it on a blank instance. The
 * matching response type carries fields with the same two names. Its level constraint name is
 * NoConstraint, so no subsystem level applies.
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
	/// 檢查鮮奶禮包是否可購買
	/// </summary>
	[ProtoContract]
	public class CheckMilkGiftBuyableRequest : RequestBase
	{
		[ProtoMember(1)]
		private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();
		
		// 付款ID 如果為空 無付款
		[ProtoMember(10)]
		public string paymentId = string.Empty;
		
		// 序號計數器
		[ProtoMember(20)]
		public int sequenceCounter;
		
		/// <summary>
		/// CreateInstanceFromString starts from this blank object before decoding into it.
		/// </summary>
		private CheckMilkGiftBuyableRequest() {}
		
		public CheckMilkGiftBuyableRequest(string paymentId, int sequenceCounter)
		{
			this.paymentId = paymentId;
			this.sequenceCounter = sequenceCounter;
		}

		
		public override byte Code
		{
			get { return (byte)GameOPCode.CheckMilkGiftBuyableRequest; }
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
			CheckMilkGiftBuyableRequest tmpSelf = new CheckMilkGiftBuyableRequest();
			tmpSelf.Deserialize(str);
			return tmpSelf;
		}
		
		public override string Serialize ()
		{
			return Serialize<CheckMilkGiftBuyableRequest>(this);
		}
		
		public override void Deserialize(string str)
		{
			CheckMilkGiftBuyableRequest tmpResult = Deserialize<CheckMilkGiftBuyableRequest>(str);
			// A null decode leaves the empty payment id, a counter of 0 and an empty page list on
			// a fresh instance.
			if(tmpResult != null){
				this.paymentId = tmpResult.paymentId;
				this.sequenceCounter = tmpResult.sequenceCounter;
				this.pageList = tmpResult.pageList;
			}
		}

	}
}
