/*
 * Defines the PaymentActivityGetReward request, which sends one integer under the PaymentActivity
 * level constraint, and its response, which returns a result code and the gained items. Both sides
 * rebuild from a string by creating an empty instance through the private constructor and letting
 * Deserialize copy the decoded members into it.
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
    public class PaymentActivityGetRewardRequest : RequestBase
	{
		/// <summary>
		/// Defaults to -1 on instances made by the private constructor, which
		/// CreateInstanceFromString and protobuf-net both use.
		/// </summary>
		[ProtoMember(10)]
        public int order = -1;
		#region PageListInInheritedClass

		[ProtoMember(1)]
		private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();
		
		#endregion

        private PaymentActivityGetRewardRequest()
		{

		}

        public PaymentActivityGetRewardRequest(int order)
        {
            this.order = order;
		}

		#region Public_Methods

		public override byte Code
		{
            get { return (byte)GameOPCode.PaymentActivityGetReward; }
		}

		public override string levelConstraintName
		{
			// Unlike the NoConstraint requests, this names the PaymentActivity sub-system as its
			// level constraint.
			get{ return SubSystemType.PaymentActivity.ToString(); }
		}
		public override List<DorvimexTuple<string, DateTime>> pageList
		{
			get { return _pageList; }
			set { _pageList = value; }
		}

		public override RequestBase CreateInstanceFromString (string str)
		{
            PaymentActivityGetRewardRequest op = new PaymentActivityGetRewardRequest ();
			op.Deserialize (str);
			return op;
		}
		public override string Serialize ()
		{
            return Serialize<PaymentActivityGetRewardRequest>(this);
		}
		/// <summary>
		/// Copies order and the page list from the decoded instance; a null decode result leaves
		/// both unchanged.
		/// </summary>
		public override void Deserialize (string str)
		{
            PaymentActivityGetRewardRequest op = Deserialize<PaymentActivityGetRewardRequest>(str);
			if (op != null) {
                this.order = op.order;
				this.pageList = op.pageList;
			}
		}

		#endregion
	}

	[ProtoContract]
    public class PaymentActivityGetRewardResponse : ResponseBase
	{
		[ProtoMember(10)]
		public GameOPResultCode result;
		/// <summary>
		/// Empty by default, so a response with no gained items reads back as an empty list, not
		/// null.
		/// </summary>
		[ProtoMember(20)]
		public List<ItemDBEntity> gainItems = new List<ItemDBEntity>();

        private PaymentActivityGetRewardResponse()
        {

        }
        public PaymentActivityGetRewardResponse(GameOPResultCode result, List<ItemDBEntity> gainItems)
        {
            this.result = result;
            this.gainItems = gainItems;
        }

		#region Public_Methods

		public override byte Code {
            get { return (byte)GameOPCode.PaymentActivityGetReward; }
		}
		public override ResponseBase CreateInstanceFromString (string str)
		{
            PaymentActivityGetRewardResponse op = new PaymentActivityGetRewardResponse ();
			op.Deserialize (str);
			return op;
		}
		public override string Serialize ()
		{
            return Serialize<PaymentActivityGetRewardResponse> (this);
		}
		/// <summary>
		/// Replaces gainItems with the decoded list rather than merging into the current one.
		/// </summary>
		public override void Deserialize (string str)
		{
            PaymentActivityGetRewardResponse op = Deserialize<PaymentActivityGetRewardResponse>(str);
			if (op != null) {
                this.result = op.result;
                this.gainItems = op.gainItems;
			}
		}

		#endregion
	}
}
