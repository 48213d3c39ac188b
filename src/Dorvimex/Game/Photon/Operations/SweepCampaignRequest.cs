/*
 * Defines the request for sweeping a campaign stage under OperationCode.SweepCampaign, carrying
 * the stage id, a sweep count and whether a ticket is used. It serializes through OperationBase,
 * and CreateInstanceFromString rebuilds it by decoding a temporary copy and copying fields over.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class SweepCampaignRequest : RequestBase
    {
        [ProtoMember(10)]
        public string id;
        [ProtoMember(30)]
        public int sweepCount = 1;
        /// <summary>
        /// IsRequired makes protobuf-net write this bool even when it is false. Otherwise false,
        /// the type's default, would be left out, and on decoding the field initializer would turn
        /// it back into true.
        /// </summary>
        [ProtoMember(40, IsRequired = true)]
        public bool isUsingTicket = true;

        [ProtoMember(1)]
        List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        private SweepCampaignRequest() { }

        /// <summary>
        /// The defaults match the field initializers, so new SweepCampaignRequest(id) sweeps once
        /// with a ticket.
        /// </summary>
        public SweepCampaignRequest(string id, bool isUsingTicket = true, int sweepCount = 1)
        {
            this.id = id;
            this.sweepCount = sweepCount;
            this.isUsingTicket = isUsingTicket;
        }

        public override byte Code
        {
            get { return (byte)OperationCode.SweepCampaign; }
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.CampaignNormal.ToString(); }
        }

        public override List<DorvimexTuple<string, DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            SweepCampaignRequest re = new SweepCampaignRequest();
            re.Deserialize(str);

            return re;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        /// <summary>
        /// Copies id, sweep count, ticket flag and page list; a null decode keeps the current
        /// values.
        /// </summary>
        public override void Deserialize(string str)
        {
            SweepCampaignRequest re = OperationBase.Deserialize<SweepCampaignRequest>(str);

            if (re != null)
            {
                this.id = re.id;
                this.sweepCount = re.sweepCount;
                this.isUsingTicket = re.isUsingTicket;
                this.pageList = re.pageList;
            }
        }
    }
}
