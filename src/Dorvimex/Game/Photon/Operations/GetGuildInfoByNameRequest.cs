/*
 * Asks for guilds by a name string under code 138, together with the page list, and
 * GetGuildInfoByNameResponse answers with the same code. Serialize hands the object to
 * OperationBase.Serialize. CreateInstanceFromString makes a blank instance, and Deserialize copies
 * guildName and pageList from a parsed temporary.
 */
using ExitGames.Client.Photon;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System;
using System.Collections.Generic;


namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class GetGuildInfoByNameRequest : RequestBase
	{
		public override byte Code { get { return 138; } }

		public override string levelConstraintName { get { return SubSystemType.GuildPage.ToString (); } }

		[ProtoMember (1)]
		List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();
		public override List<DorvimexTuple<string, DateTime>> pageList { get { return _pageList; } set { _pageList = value; } }

		/// <summary>
		/// Starts as string.Empty on a blank instance. The public constructor stores its argument
		/// unchanged, so null can end up here.
		/// </summary>
		[ProtoMember (10)]
		public string guildName = string.Empty;

		GetGuildInfoByNameRequest()
		{
		}
		public GetGuildInfoByNameRequest(string guildName)
		{
			this.guildName = guildName;
		}

		public override RequestBase CreateInstanceFromString (string str)
		{
			GetGuildInfoByNameRequest resultData = new GetGuildInfoByNameRequest ();
			resultData.Deserialize (str);
			return resultData;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize (this);
		}

		public override void Deserialize (string str)
		{
			GetGuildInfoByNameRequest resultData = Deserialize<GetGuildInfoByNameRequest>(str);
			if (resultData != null) {
				this.guildName = resultData.guildName;
				this.pageList = resultData.pageList;
			}
		}
	}
}
