/*
 * Requests the XOpAquirePaymentBonus operation for an operation id and an aqurieDays value, plus
 * the page list that all requests here share. Its fields and tags match XOpAquireDailyRequest,
 * while its code differs. It sets no level constraint. It travels as a string through
 * OperationBase using protobuf-net and is rebuilt by CreateInstanceFromString and Deserialize.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class XOpAquirePaymentBonusRequest : RequestBase
    {
        [ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        [ProtoMember(10)]
        public int xOperationId;

        [ProtoMember(20)]
        public int aqurieDays;

        /// <summary>
        /// Private. CreateInstanceFromString uses it to make the blank instance that Deserialize
        /// then fills.
        /// </summary>
        private XOpAquirePaymentBonusRequest()
        { }

        public XOpAquirePaymentBonusRequest(int xOperationId, int aqurieDays)
        {
            this.xOperationId = xOperationId;
            this.aqurieDays = aqurieDays;
        }

        #region implement abstract function
        public override byte Code
        {
            get
            {
                return (byte)GameOPCode.XOpAquirePaymentBonus;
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
                return this._pageList;
            }

            set
            {
                this._pageList = value;
            }
        }

        public override RequestBase CreateInstanceFromString(string str)
        {
            XOpAquirePaymentBonusRequest response = new XOpAquirePaymentBonusRequest();
            response.Deserialize(str);
            // The cast is an upcast of a non-null object and cannot yield null.
            return response as RequestBase;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<XOpAquirePaymentBonusRequest>(this);
        }

        public override void Deserialize(string str)
        {
            XOpAquirePaymentBonusRequest response = OperationBase.Deserialize<XOpAquirePaymentBonusRequest>(str);
            if (response != null)
            {
                // Both ids are copied before the page list, which is replaced through the pageList
                // setter. A null parse skips all three.
                this.xOperationId = response.xOperationId;
                this.aqurieDays = response.aqurieDays;
                this.pageList = response.pageList;
            }
        }
        #endregion implement abstract function
    }
}
