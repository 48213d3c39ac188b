/*
 * Reports the outcome of buying from a merchant: an overall result, the merchant id and a per-item
 * status map. Serialize encodes the whole object. Deserialize copies all three fields from a
 * decoded copy, and CreateInstanceFromString applies that to a blank instance.
 */
using ProtoBuf;
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// 回傳購買商人物品結果
	/// </summary>
	[ProtoContract]
	public class BuyMerchantItemResponse : ResponseBase
	{
		/// <summary>
		/// result defaults to Success, so a blank instance, or one whose decode returned null,
		/// reports Success until a value is set.
		/// </summary>
		[ProtoMember(10)]
		public GameOPResultCode result = GameOPResultCode.Success;
		
		[ProtoMember(20)]
		public string merchantId = string.Empty;
		
		// 回傳每項購品的購買狀態 Dictionary<index, type> 
		[ProtoMember(30)]
		public Dictionary<int, GameOPResultCode> detailResult = new Dictionary<int, GameOPResultCode>();
		
		private BuyMerchantItemResponse() {}
		
		public BuyMerchantItemResponse(GameOPResultCode result, string merchantId, Dictionary<int, GameOPResultCode> detailResult)
		{
			this.result = result;
			this.merchantId = merchantId;
			// The caller's dictionary is stored by reference, not copied.
			this.detailResult = detailResult;
		}

		
		public override byte Code
		{
			get { return (byte)GameOPCode.BuyMerchantItemResponse; }
		}
		
		public override ResponseBase CreateInstanceFromString (string str)
		{
			BuyMerchantItemResponse tmpSelf = new BuyMerchantItemResponse();
			tmpSelf.Deserialize(str);
			return tmpSelf;
		}
		
		public override string Serialize ()
		{
			return Serialize<BuyMerchantItemResponse>(this);
		}
		
		public override void Deserialize(string str)
		{
			BuyMerchantItemResponse tmpResult = Deserialize<BuyMerchantItemResponse>(str);
			// Without a decoded object, the defaults remain: Success, an empty merchant id and an
			// empty map.
			if(tmpResult != null){
				this.result = tmpResult.result;
				this.merchantId = tmpResult.merchantId;
				this.detailResult = tmpResult.detailResult;
				
			}
		}

	}
}
