/*
 * Answers whether milk gift packages can be bought: a result code, the payment id and sequence
 * counter, and a map from each package record to its item records. Serialize and Deserialize move
 * it to and from a string. CreateInstanceFromString fills a blank instance from that string.
 */
using ProtoBuf;
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// 回傳鮮奶禮包是否可購買
	/// </summary>
	[ProtoContract]
	public class CheckMilkGiftBuyableResponse : ResponseBase
	{
		/// <summary>
		/// Named resultCode here, where the other responses use result; callers must read this
		/// name.
		/// </summary>
		[ProtoMember(10)]
		public GameOPResultCode resultCode;
		
		// 付款ID 如果為空 無兌換
		[ProtoMember(20)]
		public string paymentId = string.Empty;
		
		// 序號計數器
		[ProtoMember(30)]
		public int sequenceCounter;
		
		// 可兌換的鮮奶商品列表
		[ProtoMember(40)]
		public Dictionary<MilkGiftPackageRecord, List<MilkGiftItemRecord>> milkGiftItemRecord;
		
		private CheckMilkGiftBuyableResponse() {}
		
		public CheckMilkGiftBuyableResponse(GameOPResultCode resultCode, string paymentId, int sequenceCounter, Dictionary<MilkGiftPackageRecord, List<MilkGiftItemRecord>> milkGiftItemRecord)
		{
			this.resultCode = resultCode;
			this.paymentId = paymentId;
			this.sequenceCounter = sequenceCounter;
			// The dictionary reference is stored, not copied.
			this.milkGiftItemRecord = milkGiftItemRecord;
		}

		
		public override byte Code
		{
			get { return (byte)GameOPCode.CheckMilkGiftBuyableResponse; }
		}
		
		public override ResponseBase CreateInstanceFromString (string str)
		{
			CheckMilkGiftBuyableResponse tmpSelf = new CheckMilkGiftBuyableResponse();
			tmpSelf.Deserialize(str);
			return tmpSelf;
		}
		
		public override string Serialize ()
		{
			return Serialize<CheckMilkGiftBuyableResponse>(this);
		}
		
		public override void Deserialize(string str)
		{
			CheckMilkGiftBuyableResponse tmpResult = Deserialize<CheckMilkGiftBuyableResponse>(str);
			// Every one of the four fields is replaced only when decoding produced an object;
			// otherwise the old values stay.
			if(tmpResult != null){
				this.resultCode = tmpResult.resultCode;
				this.paymentId = tmpResult.paymentId;
				this.sequenceCounter = tmpResult.sequenceCounter;
				this.milkGiftItemRecord = tmpResult.milkGiftItemRecord;
				
			}
		}

	}
}
