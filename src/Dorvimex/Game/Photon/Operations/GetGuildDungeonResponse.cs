/*
 * Answers code 97 with a result code and two lists, one of GuildDungeonDBEntity and one of
 * GuildDungeonPersonDBEntity. Deserialize parses into a temporary instance and, when that is not
 * null, copies all three fields across. CreateInstanceFromString runs it on a blank instance from
 * the private constructor.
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
	public class GetGuildDungeonResponse : ResponseBase
	{
		public override byte Code { get { return 97; } }

		[ProtoMember (10)]
		public GameOPResultCode resultCode;
		/// <summary>
		/// Both lists start empty, yet the constructor keeps the caller's references, so a null
		/// argument makes the matching field null.
		/// </summary>
		[ProtoMember(20)]
		public List<GuildDungeonDBEntity> guildDungeonList = new List<GuildDungeonDBEntity>();
		/// <summary>
		/// The two lists use separate tags and are independent fields. Nothing here ties their
		/// lengths or order to each other.
		/// </summary>
		[ProtoMember(30)]
		public List<GuildDungeonPersonDBEntity> guildDungeonPersonList = new List<GuildDungeonPersonDBEntity>();

		GetGuildDungeonResponse()
		{
		}

		public GetGuildDungeonResponse(GameOPResultCode resultCode, List<GuildDungeonDBEntity> guildDungeonList, List<GuildDungeonPersonDBEntity> guildDungeonPersonList)
		{
			this.resultCode = resultCode;
			this.guildDungeonList = guildDungeonList;
			this.guildDungeonPersonList = guildDungeonPersonList;
		}

		public override ResponseBase CreateInstanceFromString (string str)
		{
			GetGuildDungeonResponse resultData = new GetGuildDungeonResponse ();
			resultData.Deserialize (str);
			return resultData;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize (this);
		}

		public override void Deserialize (string str)
		{
			GetGuildDungeonResponse resultData = Deserialize<GetGuildDungeonResponse>(str);
			if (resultData != null) {
				this.resultCode = resultData.resultCode;
				this.guildDungeonList = resultData.guildDungeonList;
				this.guildDungeonPersonList = resultData.guildDungeonPersonList;
			}
		}
	}
}
