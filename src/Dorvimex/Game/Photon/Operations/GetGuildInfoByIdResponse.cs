/*
 * Answers code 81 with a result code, the guildKey and the guild's GuildContainer.
 * CreateInstanceFromString fills a blank instance from the private constructor using Deserialize.
 * Deserialize copies all three fields from a parsed temporary only when that temporary is not
 * null.
 */
using ExitGames.Client.Photon;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;


namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class GetGuildInfoByIdResponse : ResponseBase
	{
		public override byte Code { get { return 81; } }

		[ProtoMember (10)]
		public GameOPResultCode resultCode;
		/// <summary>
		/// Held apart from guildData, so the key is still set on this response when guildData is
		/// null.
		/// </summary>
		[ProtoMember(20)]
		public int guildKey;
		[ProtoMember(30)]
		public GuildContainer guildData;

		GetGuildInfoByIdResponse()
		{
		}

		public GetGuildInfoByIdResponse(GameOPResultCode resultCode, int guildKey, GuildContainer guildData)
		{
			this.resultCode = resultCode;
			this.guildKey = guildKey;
			this.guildData = guildData;
		}

		public override ResponseBase CreateInstanceFromString (string str)
		{
			GetGuildInfoByIdResponse resultData = new GetGuildInfoByIdResponse ();
			resultData.Deserialize (str);
			return resultData;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize (this);
		}

		public override void Deserialize (string str)
		{
			GetGuildInfoByIdResponse resultData = Deserialize<GetGuildInfoByIdResponse>(str);
			if (resultData != null) {
				this.resultCode = resultData.resultCode;
				this.guildKey = resultData.guildKey;
				this.guildData = resultData.guildData;
			}
		}
	}
}
