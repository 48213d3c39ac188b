/*
 * Defines the request and response for the ArenaBuyQuota operation, both reporting that op code.
 * Each serializes itself through the base Serialize<T>, and CreateInstanceFromString builds an
 * empty instance with the private constructor and lets Deserialize copy the decoded fields into
 * it, so any member added later must also be copied there. The request carries only the page list;
 * the response carries a result code and a price item.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

using ProtoBuf;
using Dorvimex.Core.DataStructures;

using Dorvimex.Game.Utilities;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class ArenaBuyQuotaRequest : RequestBase
	{

		#region PageListInInheritedClass

		[ProtoMember(1)]
		private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();
		
		#endregion

		private ArenaBuyQuotaRequest()
		{
			
		}
		/// <summary>
		/// The int argument is ignored; this public constructor only differs in signature from the
		/// private one kept for deserialization.
		/// </summary>
		public ArenaBuyQuotaRequest(int dammy)
		{
		}

		#region Public_Methods

		public override byte Code
		{
			get{ return (byte)GameOPCode.ArenaBuyQuota; }
		}
		public override string levelConstraintName
		{
			get{ return SubSystemType.ArenaPage.ToString(); }
		}
		public override List<DorvimexTuple<string, DateTime>> pageList
		{
			get { return _pageList; }
			set { _pageList = value; }
		}
		public override RequestBase CreateInstanceFromString (string str)
		{
			ArenaBuyQuotaRequest op = new ArenaBuyQuotaRequest ();
			op.Deserialize (str);
			return op;
		}
		public override string Serialize ()
		{
			return Serialize<ArenaBuyQuotaRequest> (this);
		}
		/// <summary>
		/// Decodes into a temporary instance and copies its page list into this one; if the base
		/// Deserialize&lt;T&gt; yields null, this instance keeps its current values.
		/// </summary>
		public override void Deserialize (string str)
		{
			ArenaBuyQuotaRequest op = Deserialize<ArenaBuyQuotaRequest> (str);
			if (op != null) {
				this.pageList = op.pageList;
			}
		}

		#endregion
	}

	[ProtoContract]
	public class ArenaBuyQuotaResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;

		/// <summary>
		/// Starts as an empty item, so a response read without tag 20 still has a non-null
		/// priceItem.
		/// </summary>
		[ProtoMember(20)]
		public Dorvimex.Game.Entity.ItemDBEntity priceItem = new Dorvimex.Game.Entity.ItemDBEntity();

		private ArenaBuyQuotaResponse(){
		}
		public ArenaBuyQuotaResponse(GameOPResultCode result, Dorvimex.Game.Entity.ItemDBEntity priceItem)
		{
			this.result = result;
			this.priceItem = priceItem;
		}
		
		#region Public_Methods

		public override byte Code {
			get{ return (byte)GameOPCode.ArenaBuyQuota; }
		}
		public override ResponseBase CreateInstanceFromString (string str)
		{
			ArenaBuyQuotaResponse op = new ArenaBuyQuotaResponse ();
			op.Deserialize (str);
			return op;
		}
		public override string Serialize ()
		{
			return Serialize<ArenaBuyQuotaResponse> (this);
		}
		public override void Deserialize (string str)
		{
			ArenaBuyQuotaResponse op = Deserialize<ArenaBuyQuotaResponse> (str);
			if (op != null) {
				this.result = op.result;
				this.priceItem = op.priceItem;
			}
		}
		
		#endregion
	}
}
