/*
 * Requests guild dungeon data under code 97, is matched by GetGuildDungeonResponse, and sends only
 * the page list. CreateInstanceFromString makes a blank instance through the private constructor.
 * Deserialize copies pageList from a parsed temporary when parsing returns an object.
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
	public class GetGuildDungeonRequest : RequestBase
	{
		public override byte Code { get { return 97; } }

		public override string levelConstraintName { get { return SubSystemType.GuildPage.ToString (); } }

		/// <summary>
		/// Tag 1 sits on this private field, and the overriding pageList property reads and
		/// replaces this same list.
		/// </summary>
		[ProtoMember (1)]
		List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();
		public override List<DorvimexTuple<string, DateTime>>  pageList { get { return _pageList; } set { _pageList = value; } }

		GetGuildDungeonRequest()
		{
		}
		/// <summary>
		/// Ignores its argument. It is the public constructor beside the private parameterless one.
		/// </summary>
		public GetGuildDungeonRequest(int dummy)
		{
		}

		public override RequestBase CreateInstanceFromString (string str)
		{
			GetGuildDungeonRequest resultData = new GetGuildDungeonRequest ();
			resultData.Deserialize (str);
			return resultData;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize (this);
		}

		public override void Deserialize (string str)
		{
			GetGuildDungeonRequest resultData = Deserialize<GetGuildDungeonRequest>(str);
			if (resultData != null) {
				this.pageList = resultData.pageList;
			}
		}
	}
}
