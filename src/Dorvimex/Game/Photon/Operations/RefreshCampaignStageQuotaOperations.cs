/*
 * Defines the messages that refresh a campaign stage's quota, both using
 * OperationCode.RefreshCampaignStageQuota. The request names the stage and a target count. The
 * response returns the result code, the quota record as it stands afterwards and the diamonds
 * paid. Serialize hands the object to OperationBase, and CreateInstanceFromString rebuilds one by
 * decoding and copying fields through Deserialize.
 */
using System.Collections.Generic;
using System;
using ProtoBuf;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class RefreshCampaignStageQuotaRequest : RequestBase
    {
        [ProtoMember(10)]
        public string id;
        /// <summary>
        /// Uses tag 30 while id uses 10; these tags, not the declaration order, are what the peer's
        /// contract must match.
        /// </summary>
        [ProtoMember(30)]
        public int targetCount;

        [ProtoMember(1)]
        List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        private RefreshCampaignStageQuotaRequest(){}

        public RefreshCampaignStageQuotaRequest(string id, int targetCount)
        {
            this.id = id;
            this.targetCount = targetCount;
        }

        public override byte Code
        {
            get { return (byte)OperationCode.RefreshCampaignStageQuota; }
        }

        public override string levelConstraintName
        {
            // Returns "CampaignNormal", the value the stage-entry, sweep and chapter-bonus
            // requests also return.
            get { return SubSystemType.CampaignNormal.ToString(); }
        }

        public override List<DorvimexTuple<string, DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            RefreshCampaignStageQuotaRequest re = new RefreshCampaignStageQuotaRequest();
            re.Deserialize(str);

            return re;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        /// <summary>
        /// Copies id, target count and page list from the decoded instance; a null decode keeps the
        /// current values.
        /// </summary>
        public override void Deserialize(string str)
        {
            RefreshCampaignStageQuotaRequest re = OperationBase.Deserialize<RefreshCampaignStageQuotaRequest>(str);

            if (re != null)
            {
                this.id = re.id;
                this.targetCount = re.targetCount;
                this.pageList = re.pageList;
            }
        }
    }

    [ProtoContract]
    public class RefreshCampaignStageQuotaResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode resultCode;
        /// <summary>
        /// Has no initializer, so it is null on a blank response until the constructor or
        /// Deserialize sets it.
        /// </summary>
        [ProtoMember(20)]
        public CampaignQuotaDBEntity afterQuotaData;
        [ProtoMember(50)]
        public int paidDiamond;





        private RefreshCampaignStageQuotaResponse() { }

        public RefreshCampaignStageQuotaResponse(GameOPResultCode resultCode, CampaignQuotaDBEntity afterQuotaData, int paidDiamond)
        {
            this.resultCode = resultCode;
            this.afterQuotaData = afterQuotaData;
            this.paidDiamond = paidDiamond;
        }
        public override byte Code
        {
            get { return (byte)OperationCode.RefreshCampaignStageQuota; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            RefreshCampaignStageQuotaResponse re = new RefreshCampaignStageQuotaResponse();
            re.Deserialize(str);

            return re;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize(this);
        }

        /// <summary>
        /// Copies the result code, the quota record reference and paidDiamond. If decoding yields
        /// null, an instance from CreateInstanceFromString keeps paidDiamond at 0 and
        /// afterQuotaData at null.
        /// </summary>
        public override void Deserialize(string str)
        {
            RefreshCampaignStageQuotaResponse re = OperationBase.Deserialize<RefreshCampaignStageQuotaResponse>(str);

            if (re != null)
            {
                this.resultCode = re.resultCode;
                this.afterQuotaData = re.afterQuotaData;
                this.paidDiamond = re.paidDiamond;
            }
        }
    }
}
