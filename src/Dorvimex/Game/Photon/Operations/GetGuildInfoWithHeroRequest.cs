/*
 * Requests data for one guild by guildKey under code 137, and GetGuildInfoWithHeroResponse answers
 * with the same code. Serialize passes the object to OperationBase.Serialize.
 * CreateInstanceFromString builds a blank instance through the private constructor, and
 * Deserialize copies guildKey and pageList from a parsed temporary when it is not null.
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
	public class GetGuildInfoWithHeroRequest : RequestBase
	{
		public override byte Code { get { return 137; } }

		public override string levelConstraintName { get { return SubSystemType.GuildPage.ToString (); } }

		[ProtoMember (1)]
		List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();
		public override List<DorvimexTuple<string, DateTime>> pageList { get { return _pageList; } set { _pageList = value; } }

		/// <summary>
		/// An int key that Deserialize copies together with pageList. It stays 0 on a blank
		/// instance when the parsed temporary is null.
		/// </summary>
		[ProtoMember (10)]
		public int guildKey;

		GetGuildInfoWithHeroRequest()
		{
		}
		public GetGuildInfoWithHeroRequest(int guildKey)
		{
			this.guildKey = guildKey;
		}

		public override RequestBase CreateInstanceFromString (string str)
		{
			GetGuildInfoWithHeroRequest resultData = new GetGuildInfoWithHeroRequest ();
			resultData.Deserialize (str);
			return resultData;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize (this);
		}

		public override void Deserialize (string str)
		{
			GetGuildInfoWithHeroRequest resultData = Deserialize<GetGuildInfoWithHeroRequest>(str);
			if (resultData != null) {
				this.guildKey = resultData.guildKey;
				this.pageList = resultData.pageList;
			}
		}
	}
}
