/*
 * Carries a request to resume diamonds for one player on one server as a protobuf contract. The
 * public constructor fills the payload, and Serialize turns the whole object into a string through
 * the base helper. CreateInstanceFromString rebuilds a request from such a string: it creates an
 * empty instance and lets Deserialize copy every tagged field across. The operation code matches
 * the one returned by ResumeDiamondResponse.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.Photon;

using Dorvimex.Game.Utilities;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Photon.Operations
{
	[ProtoContract]
	public class ResumeDiamondRequest : RequestBase
	{
		[ProtoMember(10)]
		public int playerKey;

		[ProtoMember(20)]
		public int serverId;

		[ProtoMember(30)]
		public string transactionId;

		[ProtoMember(40)]
		public int diamondQuantity;

		[ProtoMember(50)]
		public int vipDiamondQuantity;

		[ProtoMember(60)]
		public RefundHandleState state;
		
		/// <summary>
		/// Tag 1 keeps the page list apart from the payload tags 10 to 60. It starts empty, so
		/// pageList is never null on a freshly built request.
		/// </summary>
		[ProtoMember(1)]
		private List<DorvimexTuple<String, DateTime>> _pageList = new List<DorvimexTuple<String, DateTime>>();
		
		/// <summary>
		/// Within this class only CreateInstanceFromString calls it, to get an empty object for
		/// Deserialize to fill.
		/// </summary>
		private ResumeDiamondRequest()
		{	
		}
		
		/// <summary>
		/// The diamondAmount argument is stored in diamondQuantity, and the page list keeps its
		/// empty default.
		/// </summary>
		public ResumeDiamondRequest(
            int playerKey,
            int serverId,
            string transactionId,
            int diamondAmount,
            int vipDiamondQuantity,
			RefundHandleState state)
		{
            this.playerKey = playerKey;
		    this.serverId = serverId;
            this.transactionId = transactionId;
			this.diamondQuantity = diamondAmount;
            this.vipDiamondQuantity = vipDiamondQuantity;
			this.state = state;
		}

        public override byte Code
        {
            get
            {
                return (byte)DorvimexOperationCode.ResumeDiamond;
            }
        }

		public override string levelConstraintName
		{
			get
			{
				return SubSystemType.NoConstraint.ToString();
			}
		}



        public override List<DorvimexTuple<string, DateTime>> pageList
        {
            get
            {
                return _pageList;
            }
            set
            {
                _pageList = value;
            }
        }


        public override RequestBase CreateInstanceFromString(string str)
        {
            var tempRequest = new ResumeDiamondRequest();

            tempRequest.Deserialize(str);

            return tempRequest;
        }

        public override string Serialize()
        {
            return Serialize(this);
        }

        public override void Deserialize(string str)
        {
            ResumeDiamondRequest temp = Deserialize<ResumeDiamondRequest>(str);
            // A null parse leaves every field as it was. Otherwise each tagged field is taken over
            // from the temporary object, including the page list, which is assigned by reference
            // rather than copied.
            if(temp != null)
            {
                this.playerKey = temp.playerKey;
                this.serverId = temp.serverId;
				this.transactionId = temp.transactionId;
				this.diamondQuantity = temp.diamondQuantity;
                this.vipDiamondQuantity = temp.vipDiamondQuantity;
				this.state = temp.state;

                this.pageList = temp.pageList;
            }
        }
	}
}
