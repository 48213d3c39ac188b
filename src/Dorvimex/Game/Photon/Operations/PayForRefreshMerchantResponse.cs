/*
 * Returns the outcome of a paid merchant refresh: the result code, the item spent as payment and
 * the refreshed merchant record. CreateInstanceFromString builds a blank instance and fills it
 * through Deserialize, which copies all three fields.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// 回傳花費金額刷新商人結果
	/// </summary>
	[ProtoContract]
	public class PayForRefreshMerchantResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;
		
		/// <summary>
		/// Starts as an empty ItemDBEntity, but the constructor and Deserialize can replace it with
		/// null.
		/// </summary>
		[ProtoMember(20)]
		public ItemDBEntity payItem = new ItemDBEntity();
		
		
		/// <summary>
		/// Null until the constructor or a decode supplies a record.
		/// </summary>
		[ProtoMember(30)]
		public MerchantDBEntity merchant;
		
		private PayForRefreshMerchantResponse() {}
		
		public PayForRefreshMerchantResponse(GameOPResultCode result, ItemDBEntity payItem, MerchantDBEntity merchant)
		{
			this.result = result;
			this.payItem = payItem;
			this.merchant = merchant;
		}

		
		public override byte Code
		{
			get { return (byte)GameOPCode.PayForRefreshMerchantResponse; }
		}
		
		public override ResponseBase CreateInstanceFromString (string str)
		{
			PayForRefreshMerchantResponse tmpSelf = new PayForRefreshMerchantResponse();
			tmpSelf.Deserialize(str);
			return tmpSelf;
		}
		
		public override string Serialize ()
		{
			return Serialize<PayForRefreshMerchantResponse>(this);
		}
		
		public override void Deserialize(string str)
		{
			PayForRefreshMerchantResponse tmpResult = Deserialize<PayForRefreshMerchantResponse>(str);
			// On a null decode, all three fields keep the values they had.
			if(tmpResult != null){
				this.result = tmpResult.result;
				this.payItem = tmpResult.payItem;
				this.merchant = tmpResult.merchant;
				
			}
		}

	}
}
