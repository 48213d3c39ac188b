/*
 * Builds the code-82 request, which carries a set of GuildJoinType values plus limit and
 * maximumLevel numbers alongside the page list. Serialize passes the object to
 * OperationBase.Serialize. CreateInstanceFromString fills a blank instance through Deserialize,
 * which copies all four serialized members from a parsed temporary.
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
	public class GetGuildByTypeRequest : RequestBase
	{
		public override byte Code { get { return 82; } }

		public override string levelConstraintName { get { return SubSystemType.GuildPage.ToString (); } }

		[ProtoMember (1)]
		List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();
		public override List<DorvimexTuple<string, DateTime>>  pageList { get { return _pageList; } set { _pageList = value; } }

		/// <summary>
		/// This is a HashSet, so adding the same GuildJoinType twice keeps only one entry.
		/// </summary>
		[ProtoMember (10)]
		public HashSet<GuildJoinType> guildTypeList = new HashSet<GuildJoinType>();
		[ProtoMember (20)]
		public int limit;
		[ProtoMember (30)]
		public int maximumLevel;

		GetGuildByTypeRequest()
		{
		}
		/// <summary>
		/// The parameters come as maximumLevel then limit, the reverse of their tag order. For
		/// example, new GetGuildByTypeRequest(types) gives limit 10 and maximumLevel 100, while new
		/// GetGuildByTypeRequest(types, 50) sets maximumLevel to 50 and leaves limit at 10.
		/// </summary>
		public GetGuildByTypeRequest(HashSet<GuildJoinType> guildTypeList, int maximumLevel = 100, int limit = 10)
		{
			this.guildTypeList = guildTypeList;
			this.limit = limit;
			this.maximumLevel = maximumLevel;
		}

		public override RequestBase CreateInstanceFromString (string str)
		{
			GetGuildByTypeRequest resultData = new GetGuildByTypeRequest ();
			resultData.Deserialize (str);
			return resultData;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize (this);
		}

		public override void Deserialize (string str)
		{
			GetGuildByTypeRequest resultData = Deserialize<GetGuildByTypeRequest>(str);
			if (resultData != null) {
				this.guildTypeList = resultData.guildTypeList;
				this.limit = resultData.limit;
				this.maximumLevel = resultData.maximumLevel;
				this.pageList = resultData.pageList;
			}
		}
	}
}
