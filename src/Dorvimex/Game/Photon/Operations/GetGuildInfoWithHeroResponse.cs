/*
 * Answers code 137 with a result code and a dictionary from PlayerPartialData to HeroDBEntity.
 * CreateInstanceFromString builds a blank instance through the private constructor. Deserialize
 * copies both fields from a parsed temporary when that temporary is not null, and Serialize passes
 * the object to OperationBase.Serialize.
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
	public class GetGuildInfoWithHeroResponse : ResponseBase
	{
		public override byte Code { get { return 137; } }

		[ProtoMember (10)]
		public GameOPResultCode resultCode;
		/// <summary>
		/// Keys are PlayerPartialData objects, so lookups depend on how that type defines equality.
		/// The constructor stores the caller's dictionary reference as is.
		/// </summary>
		[ProtoMember(20)]
		public Dictionary<PlayerPartialData, HeroDBEntity> playerWithHeroDic = new Dictionary<PlayerPartialData, HeroDBEntity>();

		GetGuildInfoWithHeroResponse()
		{
		}

		public GetGuildInfoWithHeroResponse(GameOPResultCode resultCode, Dictionary<PlayerPartialData, HeroDBEntity> playerWithHeroDic)
		{
			this.resultCode = resultCode;
			this.playerWithHeroDic = playerWithHeroDic;
		}

		public override ResponseBase CreateInstanceFromString (string str)
		{
			GetGuildInfoWithHeroResponse resultData = new GetGuildInfoWithHeroResponse ();
			resultData.Deserialize (str);
			return resultData;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize (this);
		}

		public override void Deserialize (string str)
		{
			GetGuildInfoWithHeroResponse resultData = Deserialize<GetGuildInfoWithHeroResponse>(str);
			if (resultData != null) {
				this.resultCode = resultData.resultCode;
				this.playerWithHeroDic = resultData.playerWithHeroDic;
			}
		}
	}
}
