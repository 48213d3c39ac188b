/*
 * Answers code 138 with a result code and a dictionary mapping integer keys to GuildContainer
 * entries, so the response can hold several guilds. Deserialize copies both fields from a parsed
 * temporary only when parsing returns an object. CreateInstanceFromString applies it to a blank
 * instance from the private constructor.
 */
using ExitGames.Client.Photon;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;


namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class GetGuildInfoByNameResponse : ResponseBase
	{
		public override byte Code { get { return 138; } }

		[ProtoMember (10)]
		public GameOPResultCode resultCode;
		/// <summary>
		/// Empty by default. The constructor stores the caller's dictionary reference, so a null
		/// argument leaves this field null.
		/// </summary>
		[ProtoMember(20)]
		public Dictionary<int, GuildContainer> guildDataDic = new Dictionary<int, GuildContainer>();

		GetGuildInfoByNameResponse()
		{
		}

		public GetGuildInfoByNameResponse(GameOPResultCode resultCode, Dictionary<int, GuildContainer> guildDataDic)
		{
			this.resultCode = resultCode;
			this.guildDataDic = guildDataDic;
		}

		public override ResponseBase CreateInstanceFromString (string str)
		{
			GetGuildInfoByNameResponse resultData = new GetGuildInfoByNameResponse ();
			resultData.Deserialize (str);
			return resultData;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize (this);
		}

		public override void Deserialize (string str)
		{
			GetGuildInfoByNameResponse resultData = Deserialize<GetGuildInfoByNameResponse>(str);
			if (resultData != null) {
				this.resultCode = resultData.resultCode;
				this.guildDataDic = resultData.guildDataDic;
			}
		}
	}
}
