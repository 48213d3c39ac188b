/*
 * Answers an edit under code 90 with a result code and the guild's GuildDBEntity. A blank instance
 * from the private constructor is filled by Deserialize, which copies both fields from a parsed
 * temporary when that temporary is not null. Serialize hands the object to
 * OperationBase.Serialize.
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
	public class EditGuildInfoResponse : ResponseBase
	{
		public override byte Code { get { return 90; } }

		[ProtoMember (10)]
		public GameOPResultCode resultCode;
		/// <summary>
		/// The create and dismiss responses return a GuildContainer, but this one returns the
		/// GuildDBEntity itself.
		/// </summary>
		[ProtoMember(20)]
		public GuildDBEntity guildData;

		EditGuildInfoResponse()
		{
		}

		public EditGuildInfoResponse(GameOPResultCode resultCode, GuildDBEntity guildData)
		{
			this.resultCode = resultCode;
			this.guildData = guildData;
		}

		public override ResponseBase CreateInstanceFromString (string str)
		{
			EditGuildInfoResponse resultData = new EditGuildInfoResponse ();
			resultData.Deserialize (str);
			return resultData;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize (this);
		}

		public override void Deserialize (string str)
		{
			EditGuildInfoResponse resultData = Deserialize<EditGuildInfoResponse>(str);
			if (resultData != null) {
				this.resultCode = resultData.resultCode;
				this.guildData = resultData.guildData;
			}
		}
	}
}
