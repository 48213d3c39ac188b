/*
 * Requests a guild's buildings under code 99, is paired with GetGuildBuildingResponse, and carries
 * only the page list. CreateInstanceFromString builds a blank instance through the private
 * constructor and lets Deserialize copy pageList from the parsed temporary. Serialize hands the
 * object to OperationBase.Serialize.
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
	public class GetGuildBuildingRequest : RequestBase
	{
		public override byte Code { get { return 99; } }

		/// <summary>
		/// Returns the enum name of SubSystemType.GuildPage, the same value every request in this
		/// group reports.
		/// </summary>
		public override string levelConstraintName { get { return SubSystemType.GuildPage.ToString (); } }

		[ProtoMember (1)]
		List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();
		public override List<DorvimexTuple<string, DateTime>> pageList { get { return _pageList; } set { _pageList = value; } }

		GetGuildBuildingRequest()
		{
		}
		/// <summary>
		/// The argument is unused. It only gives outside code a public constructor.
		/// </summary>
		public GetGuildBuildingRequest(int dummy)
		{
		}

		public override RequestBase CreateInstanceFromString (string str)
		{
			GetGuildBuildingRequest resultData = new GetGuildBuildingRequest ();
			resultData.Deserialize (str);
			return resultData;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize (this);
		}

		public override void Deserialize (string str)
		{
			GetGuildBuildingRequest resultData = Deserialize<GetGuildBuildingRequest>(str);
			if (resultData != null) {
				this.pageList = resultData.pageList;
			}
		}
	}
}
