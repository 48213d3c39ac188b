/*
 * Returns merchant data as two maps keyed by merchant id: a status per merchant and the merchant
 * records themselves. It has no overall result field, so per-merchant statuses carry the outcome.
 * CreateInstanceFromString fills a blank instance through Deserialize.
 */
using ProtoBuf;
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// 回傳商人資料
	/// </summary>
	[ProtoContract]
	public class GetMerchantDataResponse : ResponseBase
	{
		
		
		/// <summary>
		/// One status per merchant id; the key set can differ from that of merchantData.
		/// </summary>
		[ProtoMember(20)]
		public Dictionary<string, GameOPResultCode> detailResult = new Dictionary<string, GameOPResultCode>();
		
		
		/// <summary>
		/// Each id maps to at most one merchant record.
		/// </summary>
		[ProtoMember(30)]
		public Dictionary<string, MerchantDBEntity> merchantData = new Dictionary<string, MerchantDBEntity>();
		
		private GetMerchantDataResponse() {}
		
		public GetMerchantDataResponse(Dictionary<string, GameOPResultCode> detailResult, Dictionary<string, MerchantDBEntity> merchantData)
		{
			this.detailResult = detailResult;
			this.merchantData = merchantData;
		}

		
		public override byte Code
		{
			get { return (byte)GameOPCode.GetMerchantDataResponse; }
		}
		
		public override ResponseBase CreateInstanceFromString (string str)
		{
			GetMerchantDataResponse tmpSelf = new GetMerchantDataResponse();
			tmpSelf.Deserialize(str);
			return tmpSelf;
		}
		
		public override string Serialize ()
		{
			return Serialize<GetMerchantDataResponse>(this);
		}
		
		public override void Deserialize(string str)
		{
			GetMerchantDataResponse tmpResult = Deserialize<GetMerchantDataResponse>(str);
			// If decoding yields null, both maps keep their earlier contents.
			if(tmpResult != null){
				this.detailResult = tmpResult.detailResult;
				this.merchantData = tmpResult.merchantData;
				
			}
		}

	}
}
