/*
 * Sends an invite code the player entered, in order to claim a reward tied to the inviting player.
 * Construction sets the code, and Serialize encodes the whole object. Deserialize copies
 * inviteCode and the page list from a decoded copy into this instance. Its level gate is the same
 * FriendInvitePage subsystem the gift-code request uses.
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
	/// 要求邀請朋友碼
	/// </summary>
	[ProtoContract]
	public class AcceptInviterCodeRequest : RequestBase
	{
		[ProtoMember(1)]
		private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();
		
		// 邀請朋友碼
		[ProtoMember(10)]
		public string inviteCode = string.Empty;
		
		private AcceptInviterCodeRequest() {}
		
		public AcceptInviterCodeRequest(string inviteCode)
		{
			this.inviteCode = inviteCode;
		}

		
		public override byte Code
		{
			get { return (byte)GameOPCode.AcceptInviterCodeRequest; }
		}

		public override string levelConstraintName {
			get {
				// The enum member's name is returned, not its number, so renaming that member
				// changes this string.
				return SubSystemType.FriendInvitePage.ToString();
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
			AcceptInviterCodeRequest tmpSelf = new AcceptInviterCodeRequest();
			tmpSelf.Deserialize(str);
			return tmpSelf;
		}
		
		public override string Serialize ()
		{
			return Serialize<AcceptInviterCodeRequest>(this);
		}
		
		public override void Deserialize(string str)
		{
			AcceptInviterCodeRequest tmpResult = Deserialize<AcceptInviterCodeRequest>(str);
			// A null decode keeps the current code and page list, which for a blank instance are
			// empty.
			if(tmpResult != null){
				this.inviteCode = tmpResult.inviteCode;
				this.pageList = tmpResult.pageList;
			}
		}

	}
}
