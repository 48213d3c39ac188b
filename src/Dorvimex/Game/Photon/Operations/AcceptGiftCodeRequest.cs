/*
 * Carries a player-entered gift code from client to server as a protobuf-encoded string. The
 * public constructor sets the code. CreateInstanceFromString builds a blank object through the
 * private constructor and fills it by calling Deserialize. Deserialize decodes a temporary copy
 * and moves giftCode and the page list into this instance. levelConstraintName ties the request to
 * the FriendInvitePage subsystem.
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
	/// 領取Pe神秘碼
	/// </summary>
	[ProtoContract]
	public class AcceptGiftCodeRequest : RequestBase
	{
		/// <summary>
		/// Tag 1 carries the page list; the pageList override reads and replaces this field.
		/// </summary>
		[ProtoMember(1)]
		private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();
		
		// 使用者輸入的PE神秘碼
		[ProtoMember(10)]
		public string giftCode = string.Empty;
		
		private AcceptGiftCodeRequest() {}
		
		public AcceptGiftCodeRequest(string giftCode)
		{
			this.giftCode = giftCode;
		}
		
		public override byte Code
		{
			get { return (byte)GameOPCode.AcceptGiftCodeRequest; }
		}

		public override string levelConstraintName {
			get {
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
			AcceptGiftCodeRequest tmpSelf = new AcceptGiftCodeRequest();
			// If decoding yields null, the new object keeps an empty code and an empty page list.
			tmpSelf.Deserialize(str);
			return tmpSelf;
		}
		
		public override string Serialize ()
		{
			return Serialize<AcceptGiftCodeRequest>(this);
		}
		
		public override void Deserialize(string str)
		{
			AcceptGiftCodeRequest tmpResult = Deserialize<AcceptGiftCodeRequest>(str);
			if(tmpResult != null){
				this.giftCode = tmpResult.giftCode;
				// The decoded list reference is taken over as is, not copied element by element.
				this.pageList = tmpResult.pageList;
			}
		}

	}
}
