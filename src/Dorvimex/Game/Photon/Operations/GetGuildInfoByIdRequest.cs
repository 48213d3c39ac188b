/*
 * Asks for one guild by its integer guildKey under code 81, and GetGuildInfoByIdResponse returns
 * the same code. Serialize hands the object to OperationBase.Serialize. CreateInstanceFromString
 * builds a blank instance, and Deserialize copies guildKey and pageList from a parsed temporary.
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
	public class GetGuildInfoByIdRequest : RequestBase
	{
		public override byte Code { get { return 81; } }

		public override string levelConstraintName { get { return SubSystemType.GuildPage.ToString (); } }

		[ProtoMember (1)]
		List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();
		public override List<DorvimexTuple<string, DateTime>> pageList { get { return _pageList; } set { _pageList = value; } }

		/// <summary>
		/// This is zero on a blank instance. A request made by CreateInstanceFromString from a
		/// string whose parse yields null therefore carries key 0.
		/// </summary>
		[ProtoMember (10)]
		public int guildKey;

		GetGuildInfoByIdRequest()
		{
		}
		public GetGuildInfoByIdRequest(int guildKey)
		{
			this.guildKey = guildKey;
		}

		public override RequestBase CreateInstanceFromString (string str)
		{
			GetGuildInfoByIdRequest resultData = new GetGuildInfoByIdRequest ();
			resultData.Deserialize (str);
			return resultData;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize (this);
		}

		public override void Deserialize (string str)
		{
			GetGuildInfoByIdRequest resultData = Deserialize<GetGuildInfoByIdRequest>(str);
			if (resultData != null) {
				this.guildKey = resultData.guildKey;
				this.pageList = resultData.pageList;
			}
		}
	}
}
