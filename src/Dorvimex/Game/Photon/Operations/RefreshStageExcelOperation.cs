/*
 * Defines the RefreshStageExcel request and response; the request carries only the page list and
 * the response carries no members at all, so protobuf-net has no response fields to write.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

using ProtoBuf;
using Dorvimex.Core.DataStructures;

using Dorvimex.Game.Utilities;
using Dorvimex.Core.Photon.Operations;
namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class RefreshStageExcelRequest : RequestBase
	{
		#region PageListInInheritedClass

		[ProtoMember(1)]
		private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();
		
		#endregion

		private RefreshStageExcelRequest()
		{
			
		}
		/// <summary>
		/// The dummy argument is ignored; this gives callers a public constructor separate from the
		/// private one used for deserialization.
		/// </summary>
		public RefreshStageExcelRequest(int dummy)
		{
		}

		#region Public_Methods

		public override byte Code
		{
			get{ return (byte)GameOPCode.RefreshStageExcel; }
		}
		public override string levelConstraintName
		{
			get{ return SubSystemType.NoConstraint.ToString(); }
		}
		public override List<DorvimexTuple<string, DateTime>> pageList
		{
			get { return _pageList; }
			set { _pageList = value; }
		}
		public override RequestBase CreateInstanceFromString (string str)
		{
			RefreshStageExcelRequest op = new RefreshStageExcelRequest ();
			op.Deserialize (str);
			return op;
		}
		public override string Serialize ()
		{
			return Serialize<RefreshStageExcelRequest> (this);
		}
		/// <summary>
		/// Only the page list is copied, since the request has no other serialized member.
		/// </summary>
		public override void Deserialize (string str)
		{
			RefreshStageExcelRequest op = Deserialize<RefreshStageExcelRequest> (str);
			if (op != null) {
				this.pageList = op.pageList;
			}
		}

		#endregion
	}

	/// <summary>
	/// With no ProtoMember fields, CreateInstanceFromString returns a freshly built instance that
	/// nothing in the decoded data changes.
	/// </summary>
	[ProtoContract]
	public class RefreshStageExcelResponse : ResponseBase
	{
		private RefreshStageExcelResponse(){
		}
		public RefreshStageExcelResponse(int dummy)
		{
		}
		
		#region Public_Methods

		public override byte Code {
			get{ return (byte)GameOPCode.RefreshStageExcel; }
		}
		public override ResponseBase CreateInstanceFromString (string str)
		{
			RefreshStageExcelResponse op = new RefreshStageExcelResponse ();
			op.Deserialize (str);
			return op;
		}
		public override string Serialize ()
		{
			return Serialize<RefreshStageExcelResponse> (this);
		}
		/// <summary>
		/// The decoded instance is checked for null but nothing is copied from it, because the
		/// class holds no state.
		/// </summary>
		public override void Deserialize (string str)
		{
			RefreshStageExcelResponse op = Deserialize<RefreshStageExcelResponse> (str);
			if (op != null) {
			}
		}
		
		#endregion
	}
}
