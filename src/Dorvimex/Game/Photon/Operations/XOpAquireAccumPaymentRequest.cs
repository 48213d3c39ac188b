/*
 * Requests the XOpAquireAccumPayment operation for one operation id and a mainId, plus the page
 * list that all requests here carry. It sets no level constraint and uses OperationBase with
 * protobuf-net to turn itself into a string and back. CreateInstanceFromString makes a blank
 * instance and lets Deserialize copy the parsed fields in.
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
    public class XOpAquireAccumPaymentRequest : RequestBase
    {
        /// <summary>
        /// Serialized under tag 1 through this private field. The pageList override only exposes
        /// it, so its setter replaces the whole list rather than merging.
        /// </summary>
        [ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        [ProtoMember(10)]
        public int xOperationId;

        [ProtoMember(20)]
        public int mainId;

        private XOpAquireAccumPaymentRequest()
        { }

        public XOpAquireAccumPaymentRequest(int xOperationId, int mainId)
        {
            this.xOperationId = xOperationId;
            this.mainId = mainId;
        }

        #region implement abstract function
        public override byte Code
        {
            get
            {
                return (byte)GameOPCode.XOpAquireAccumPayment;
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
            XOpAquireAccumPaymentRequest response = new XOpAquireAccumPaymentRequest();
            response.Deserialize(str);
            // The as cast is an upcast of a non-null object, so it never yields null.
            return response as RequestBase;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<XOpAquireAccumPaymentRequest>(this);
        }

        public override void Deserialize(string str)
        {
            XOpAquireAccumPaymentRequest response = OperationBase.Deserialize<XOpAquireAccumPaymentRequest>(str);
            if (response != null)
            {
                // Copies the ids first and then the page list through the property setter, which
                // swaps in the parsed list object.
                this.xOperationId = response.xOperationId;
                this.mainId = response.mainId;
                this.pageList = response.pageList;
            }
        }
        #endregion implement abstract function
    }
}
