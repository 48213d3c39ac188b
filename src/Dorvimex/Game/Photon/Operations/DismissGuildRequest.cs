/*
 * Builds the dismiss request, which carries only the page list slot every request here has, under
 * code 87. DismissGuildResponse returns the same code. Serialize passes the object to
 * OperationBase.Serialize, and CreateInstanceFromString makes a blank instance whose Deserialize
 * copies pageList from a parsed temporary.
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
	public class DismissGuildRequest : RequestBase
	{
		public override byte Code { get { return 87; } }

		public override string levelConstraintName { get { return SubSystemType.GuildPage.ToString (); } }

		/// <summary>
		/// Proto tag 1 is on this private backing field, not on the pageList property. The field
		/// starts as an empty list on every constructor path.
		/// </summary>
		[ProtoMember (1)]
		List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();
		public override List<DorvimexTuple<string, DateTime>> pageList { get { return _pageList; } set { _pageList = value; } }

		DismissGuildRequest()
		{
		}
		/// <summary>
		/// The int is ignored. This is the public way to build the request, because the
		/// parameterless constructor is private.
		/// </summary>
		public DismissGuildRequest(int dummy)
		{
		}

		public override RequestBase CreateInstanceFromString (string str)
		{
			DismissGuildRequest resultData = new DismissGuildRequest ();
			resultData.Deserialize (str);
			return resultData;
		}

		public override string Serialize ()
		{
			return OperationBase.Serialize (this);
		}

		public override void Deserialize (string str)
		{
			DismissGuildRequest resultData = Deserialize<DismissGuildRequest>(str);
			if (resultData != null) {
				this.pageList = resultData.pageList;
			}
		}
	}
}
