/*
 * Defines the BuyExceptionExchange request, which sends one integer main id under protobuf tag 10
 * alongside the shared pageList under tag 1. Unlike the friend requests in this namespace, its
 * levelConstraintName is CampaignNormal rather than NoConstraint. CreateInstanceFromString and
 * Deserialize rebuild it from the string produced by Serialize.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class BuyExceptionExchangeRequest : RequestBase
    {
        [ProtoMember(10)]
        public int mainId;

        #region pageList
        [ProtoMember(1)]
        List<DorvimexTuple<string, DateTime>> _pageList =
            new List<DorvimexTuple<string, DateTime>>();
        #endregion

        /// <summary>
        /// Used only by CreateInstanceFromString inside this class, so a blank instance starts with
        /// mainId 0 before Deserialize runs.
        /// </summary>
        BuyExceptionExchangeRequest() { }

        public BuyExceptionExchangeRequest(int mainId)
        {
            this.mainId = mainId;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.BuyExceptionExchange;
            }
        }
        public override string levelConstraintName
        {
            get
            {
                // The name is returned through enum ToString, so this returns "CampaignNormal".
                // Renaming that enum member changes the returned text.
                return Game.Utilities.SubSystemType.CampaignNormal.ToString();
            }
        }
        public override List<DorvimexTuple<string, DateTime>> pageList
        {
            get
            {
                return this._pageList;
            }
            set
            {
                this._pageList = value;
            }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            BuyExceptionExchangeRequest ret = new BuyExceptionExchangeRequest();
            ret.Deserialize(str);
            return ret;
        }
        public override string Serialize()
        {
            return OperationBase.Serialize<BuyExceptionExchangeRequest>(this);
        }
        /// <summary>
        /// If the deserializer returns null, mainId and pageList keep whatever they held before the
        /// call.
        /// </summary>
        public override void Deserialize(string str)
        {
            BuyExceptionExchangeRequest obj = OperationBase.Deserialize<BuyExceptionExchangeRequest>(str);
            if (obj != null)
            {
                this.mainId = obj.mainId;
                this.pageList = obj.pageList;
            }
        }
    }
}
