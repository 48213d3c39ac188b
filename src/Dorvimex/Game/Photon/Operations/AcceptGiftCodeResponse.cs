/*
 * Returns the outcome of a gift-code claim: a result code plus the matched category and entry
 * records. Serialize and Deserialize move it to and from a string. CreateInstanceFromString fills
 * a blank instance from that string.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// 回傳領取Pe神秘碼
	/// </summary>
	[ProtoContract]
	public class AcceptGiftCodeResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;
		
		
		[ProtoMember(20)]
		public GiftCodeCategoryDBEntity category;
		
		
		[ProtoMember(30)]
		public GiftCodeEntryDBEntity entry;
		
		private AcceptGiftCodeResponse() {}
		
		public AcceptGiftCodeResponse(GameOPResultCode result, GiftCodeCategoryDBEntity category, GiftCodeEntryDBEntity entry)
		{
			this.result = result;
			this.category = category;
			this.entry = entry;
		}

		
		public override byte Code
		{
			get { return (byte)GameOPCode.AcceptGiftCodeResponse; }
		}
		
		public override ResponseBase CreateInstanceFromString (string str)
		{
			AcceptGiftCodeResponse tmpSelf = new AcceptGiftCodeResponse();
			tmpSelf.Deserialize(str);
			return tmpSelf;
		}
		
		public override string Serialize ()
		{
			return Serialize<AcceptGiftCodeResponse>(this);
		}
		
		public override void Deserialize(string str)
		{
			AcceptGiftCodeResponse tmpResult = Deserialize<AcceptGiftCodeResponse>(str);
			// A null decode leaves every field untouched; for CreateInstanceFromString that means
			// the enum's zero value and two null records.
			if(tmpResult != null){
				this.result = tmpResult.result;
				this.category = tmpResult.category;
				this.entry = tmpResult.entry;
				
			}
		}
	}
}
