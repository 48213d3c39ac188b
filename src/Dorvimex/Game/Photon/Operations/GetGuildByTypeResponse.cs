/*
 * Answers code 82 with a result code, a list of GuildContainer entries and a GuildMemberDBEntity.
 * CreateInstanceFromString builds a blank instance through the private constructor, and
 * Deserialize copies all three fields from a parsed temporary when one is produced. Serialize
 * hands the object to OperationBase.Serialize.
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
	public class GetGuildByTypeResponse : ResponseBase
	{
		public override byte Code { get { return 82; } }

		[ProtoMember (10)]
		public GameOPResultCode resultCode;
		/// <summary>
		/// Both defaults are fresh objects, but the public constructor overwrites them with the
		/// caller's references, so null arguments leave these fields null.
		/// </summary>
		[ProtoMember(20)]
		public List<GuildContainer> guildList = new List<GuildContainer>();
		[ProtoMember(30)]
		public GuildMemberDBEntity guildMember = new GuildMemberDBEntity();

		GetGuildByTypeResponse()
		{
		}

		public GetGuildByTypeResponse(GameOPResultCode resultCode, List<GuildContainer> guildList, GuildMemberDBEntity guildMember)
		{
			this.resultCode = resultCode;
			this.guildList = guildList;
			this.guildMember = guildMember;
		}

		public override ResponseBase CreateInstanceFromString (string str)
		{
			GetGuildByTypeResponse resultData = new GetGuildByTypeResponse ();
			resultData.Deserialize (str);
			return resultData;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize (this);
		}

		/// <summary>
		/// Fields are assigned from the temporary as references. A null parse leaves the current
		/// values, which on a blank instance are the empty list and the new entity from the
		/// initializers.
		/// </summary>
		public override void Deserialize (string str)
		{
			GetGuildByTypeResponse resultData = Deserialize<GetGuildByTypeResponse>(str);
			if (resultData != null) {
				this.resultCode = resultData.resultCode;
				this.guildList = resultData.guildList;
				this.guildMember = resultData.guildMember;
			}
		}
	}
}
