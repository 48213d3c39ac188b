/*
 * Builds the code-83 request, which carries an optional guildKey and the page list.
 * CreateInstanceFromString builds a blank instance through the private constructor, and
 * Deserialize copies guildKey and pageList from a parsed temporary. Serialize hands the object to
 * OperationBase.Serialize.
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
	public class GetGuildMemebersRequest : RequestBase
	{
		public override byte Code { get { return 83; } }

		public override string levelConstraintName { get { return SubSystemType.GuildPage.ToString (); } }

		[ProtoMember (1)]
		List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();
		public override List<DorvimexTuple<string, DateTime>>  pageList { get { return _pageList; } set { _pageList = value; } }

		/// <summary>
		/// Nullable, and null is both the default and an accepted constructor value. Deserialize
		/// copies whatever the parsed temporary holds, null included, with no check.
		/// </summary>
		[ProtoMember (10)]
		public int? guildKey = null;

		GetGuildMemebersRequest()
		{
		}
		public GetGuildMemebersRequest(int? guildKey)
		{
			this.guildKey = guildKey;
		}

		public override RequestBase CreateInstanceFromString (string str)
		{
			GetGuildMemebersRequest resultData = new GetGuildMemebersRequest ();
			resultData.Deserialize (str);
			return resultData;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize (this);
		}

		/// <summary>
		/// If the parsed temporary is null, the instance keeps its own values, so a blank one ends
		/// with guildKey null and an empty page list.
		/// </summary>
		public override void Deserialize (string str)
		{
			GetGuildMemebersRequest resultData = Deserialize<GetGuildMemebersRequest>(str);
			if (resultData != null) {
				this.guildKey = resultData.guildKey;
				this.pageList = resultData.pageList;
			}
		}
	}
}
