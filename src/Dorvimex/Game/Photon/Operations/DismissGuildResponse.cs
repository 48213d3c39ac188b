/*
 * Returns the result of a dismiss under code 87, the same code DismissGuildRequest uses, with a
 * result code and a GuildContainer. CreateInstanceFromString fills a blank instance through
 * Deserialize. Deserialize copies both fields from a parsed temporary only when parsing yields a
 * non-null object.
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
	public class DismissGuildResponse : ResponseBase
	{
		public override byte Code { get { return 87; } }

		[ProtoMember (10)]
		public GameOPResultCode resultCode;
		[ProtoMember(20)]
		public GuildContainer guildContainer;

		DismissGuildResponse()
		{
		}

		public DismissGuildResponse(GameOPResultCode resultCode, GuildContainer guildContainer)
		{
			this.resultCode = resultCode;
			this.guildContainer = guildContainer;
		}

		public override ResponseBase CreateInstanceFromString (string str)
		{
			DismissGuildResponse resultData = new DismissGuildResponse ();
			resultData.Deserialize (str);
			return resultData;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize (this);
		}

		/// <summary>
		/// When the parsed object is null, both fields keep their prior values. For an instance
		/// from CreateInstanceFromString, those are the field defaults.
		/// </summary>
		public override void Deserialize (string str)
		{
			DismissGuildResponse resultData = Deserialize<DismissGuildResponse>(str);
			if (resultData != null) {
				this.resultCode = resultData.resultCode;
				this.guildContainer = resultData.guildContainer;
			}
		}
	}
}
