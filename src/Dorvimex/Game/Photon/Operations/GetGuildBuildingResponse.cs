/*
 * Returns a guild's buildings under code 99 as a list of GuildBuildingDBEntity next to a result
 * code. Deserialize parses into a temporary instance and copies both fields only when that
 * instance is not null. CreateInstanceFromString applies it to a blank instance built through the
 * private constructor.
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
	public class GetGuildBuildingResponse : ResponseBase
	{
		public override byte Code { get { return 99; } }

		[ProtoMember (10)]
		public GameOPResultCode resultCode;
		/// <summary>
		/// Starts empty, but the public constructor stores the caller's list reference as is.
		/// Passing null replaces the empty default with null, and later changes to the caller's
		/// list show up here.
		/// </summary>
		[ProtoMember(20)]
		public List<GuildBuildingDBEntity> guildBuildingList = new List<GuildBuildingDBEntity>();

		GetGuildBuildingResponse()
		{
		}

		public GetGuildBuildingResponse(GameOPResultCode resultCode, List<GuildBuildingDBEntity> guildBuildingList)
		{
			this.resultCode = resultCode;
			this.guildBuildingList = guildBuildingList;
		}

		public override ResponseBase CreateInstanceFromString (string str)
		{
			GetGuildBuildingResponse resultData = new GetGuildBuildingResponse ();
			resultData.Deserialize (str);
			return resultData;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize (this);
		}

		public override void Deserialize (string str)
		{
			GetGuildBuildingResponse resultData = Deserialize<GetGuildBuildingResponse>(str);
			if (resultData != null) {
				this.resultCode = resultData.resultCode;
				this.guildBuildingList = resultData.guildBuildingList;
			}
		}
	}
}
