/*
 * Requests the XOpAquireDaily operation for one operation id and a day value named aqurieDays,
 * together with the shared page list. It reports no level constraint. It is written and read
 * through OperationBase with protobuf-net, and CreateInstanceFromString builds a blank instance
 * before Deserialize copies the values in.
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
    public class XOpAquireDailyRequest : RequestBase
    {
        [ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        [ProtoMember(10)]
        public int xOperationId;

        /// <summary>
        /// Sent under tag 20. The response echoes it back under tag 30, in its own field of the
        /// same name.
        /// </summary>
        [ProtoMember(20)]
        public int aqurieDays;

        private XOpAquireDailyRequest()
        { }

        public XOpAquireDailyRequest(int xOperationId, int aqurieDays)
        {
            this.xOperationId = xOperationId;
            this.aqurieDays = aqurieDays;
        }

        #region implement abstract function
        /// <summary>
        /// Matches the code of XOpAquireDailyResponse, so the request and its reply report the same
        /// operation.
        /// </summary>
        public override byte Code
        {
            get
            {
                return (byte)GameOPCode.XOpAquireDaily;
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
            XOpAquireDailyRequest response = new XOpAquireDailyRequest();
            response.Deserialize(str);
            return response;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<XOpAquireDailyRequest>(this);
        }

        public override void Deserialize(string str)
        {
            XOpAquireDailyRequest response = OperationBase.Deserialize<XOpAquireDailyRequest>(str);
            // A null parse changes nothing, which leaves zero ids and the empty page list on a
            // fresh instance.
            if (response != null)
            {
                this.xOperationId = response.xOperationId;
                this.aqurieDays = response.aqurieDays;
                this.pageList = response.pageList;
            }
        }
        #endregion implement abstract function
    }
}
