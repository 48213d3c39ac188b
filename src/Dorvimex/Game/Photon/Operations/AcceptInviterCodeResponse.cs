/*
 * Answers an invite-code claim with five values: the result, a partial view of the inviting
 * player, that player's key, the gift item granted and the code itself. The wire format matches
 * fields by ProtoMember tag, not by the order in which they are declared. So inviterKey, with tag
 * 40, can sit between tags 15 and 20 without effect.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Photon.Operations
{
	/// <summary>
	/// 回傳邀請朋友碼
	/// </summary>
	[ProtoContract]
	public class AcceptInviterCodeResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;
		
		
		[ProtoMember(15)]
		public PlayerPartialData inviterPlayer;
		
		
		[ProtoMember(40)]
		public int inviterKey;
		
		/// <summary>
		/// giftItem starts as an empty ItemDBEntity, but the constructor and Deserialize replace it
		/// with whatever they are given, null included.
		/// </summary>
		[ProtoMember(20)]
		public ItemDBEntity giftItem = new ItemDBEntity();
		
		
		[ProtoMember(30)]
		public string inviteCode = string.Empty;
		
		private AcceptInviterCodeResponse() {}
		
		public AcceptInviterCodeResponse(GameOPResultCode result, PlayerPartialData inviterPlayer, ItemDBEntity giftItem, string inviteCode, int inviterKey)
		{
			this.result = result;
			this.inviterPlayer = inviterPlayer;
			this.giftItem = giftItem;
			this.inviteCode = inviteCode;
			this.inviterKey = inviterKey;
		}

		
		public override byte Code
		{
			get { return (byte)GameOPCode.AcceptInviterCodeResponse; }
		}
		
		public override ResponseBase CreateInstanceFromString (string str)
		{
			AcceptInviterCodeResponse tmpSelf = new AcceptInviterCodeResponse();
			tmpSelf.Deserialize(str);
			return tmpSelf;
		}
		
		public override string Serialize ()
		{
			return Serialize<AcceptInviterCodeResponse>(this);
		}
		
		public override void Deserialize(string str)
		{
			AcceptInviterCodeResponse tmpResult = Deserialize<AcceptInviterCodeResponse>(str);
			// All five fields are copied here; a newly tagged field also needs a line in this
			// block, or CreateInstanceFromString drops it.
			if(tmpResult != null){
				this.result = tmpResult.result;
				this.inviterPlayer = tmpResult.inviterPlayer;
				this.giftItem = tmpResult.giftItem;
				this.inviteCode = tmpResult.inviteCode;
				this.inviterKey = tmpResult.inviterKey;
				
			}
		}
	}
}
