/*
 * Carries the outcome of a guild creation as a result code plus a GuildContainer, under operation
 * code 80. CreateInstanceFromString builds a blank instance through the private parameterless
 * constructor and then calls Deserialize on it. Deserialize parses into a temporary instance and
 * copies its two fields over, while Serialize hands the whole object to OperationBase.Serialize.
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
	public class CreateGuildResponse : ResponseBase
	{
		/// <summary>
		/// Code is not a proto member, so the operation number is not part of the serialized
		/// string.
		/// </summary>
		public override byte Code { get { return 80; } }

		/// <summary>
		/// Tags 10 and 20 fix the serialized layout, so renumbering them breaks reading strings
		/// written with the old tags.
		/// </summary>
		[ProtoMember (10)]
		public GameOPResultCode resultCode;
		[ProtoMember(20)]
		public GuildContainer guildContainer;

		CreateGuildResponse()
		{
		}

		public CreateGuildResponse(GameOPResultCode resultCode, GuildContainer guildContainer)
		{
			this.resultCode = resultCode;
			this.guildContainer = guildContainer;
		}

		public override ResponseBase CreateInstanceFromString (string str)
		{
			CreateGuildResponse resultData = new CreateGuildResponse ();
			resultData.Deserialize (str);
			return resultData;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize (this);
		}

		public override void Deserialize (string str)
		{
			CreateGuildResponse resultData = Deserialize<CreateGuildResponse>(str);
			if (resultData != null) {
				this.resultCode = resultData.resultCode;
				this.guildContainer = resultData.guildContainer;
			}
		}
	}
}
