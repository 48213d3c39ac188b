/*
 * Sends edited guild data as a GuildDBEntity under code 90, along with the page list, and
 * EditGuildInfoResponse answers with the same code. Serialize passes the object to
 * OperationBase.Serialize. CreateInstanceFromString makes a blank instance whose Deserialize
 * copies guildData and pageList from a parsed temporary.
 */
using ExitGames.Client.Photon;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System;
using System.Collections.Generic;


namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class EditGuildInfoRequest : RequestBase
	{
		public override byte Code { get { return 90; } }

		public override string levelConstraintName { get { return SubSystemType.GuildPage.ToString (); } }

		[ProtoMember (1)]
		List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();
		public override List<DorvimexTuple<string, DateTime>>  pageList { get { return _pageList; } set { _pageList = value; } }

		/// <summary>
		/// Defaults to a newly constructed entity. The public constructor replaces it with whatever
		/// reference it is given, including null.
		/// </summary>
		[ProtoMember (10)]
		public GuildDBEntity guildData = new GuildDBEntity();

		EditGuildInfoRequest()
		{
		}
		public EditGuildInfoRequest(GuildDBEntity guildData)
		{
			this.guildData = guildData;
		}

		public override RequestBase CreateInstanceFromString (string str)
		{
			EditGuildInfoRequest resultData = new EditGuildInfoRequest ();
			resultData.Deserialize (str);
			return resultData;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize (this);
		}

		/// <summary>
		/// Copying happens only for a non-null parse. The assigned objects are the temporary's
		/// references, not copies of them.
		/// </summary>
		public override void Deserialize (string str)
		{
			EditGuildInfoRequest resultData = Deserialize<EditGuildInfoRequest>(str);
			if (resultData != null) {
				this.guildData = resultData.guildData;
				this.pageList = resultData.pageList;
			}
		}
	}
}
