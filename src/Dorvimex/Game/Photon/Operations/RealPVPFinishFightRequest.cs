/*
 * Carries a finished real-time PVP fight to the server as a single ArenaFightData at tag 20,
 * together with the shared pageList, as a protobuf-net contract. Serialize encodes the whole
 * object through OperationBase. CreateInstanceFromString builds a blank instance through the
 * private constructor and fills it with Deserialize. Code 141 matches RealPVPFinishFightResponse,
 * and levelConstraintName reports SubSystemType.RealPVP.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class RealPVPFinishFightRequest : RequestBase
    {
        /// <summary>
        /// Tag 1 and empty at construction, as in every request here.
        /// </summary>
        [ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        /// <summary>
        /// Starts as a new ArenaFightData, so a blank instance has a non-null object to fill. The
        /// public constructor replaces it with the caller's object, which may be null.
        /// </summary>
        [ProtoMember(20)]
        public ArenaFightData realPVPFightData = new ArenaFightData();

        private RealPVPFinishFightRequest() : base()
        {
        }

        /// <summary>
        /// Keeps the caller's fight data by reference. Changes the caller makes to it before
        /// Serialize runs are included in the encoded string.
        /// </summary>
        public RealPVPFinishFightRequest(ArenaFightData realPVPFightData)
            : base()
        {
            this.realPVPFightData = realPVPFightData;
        }

        public override byte Code
        {
            get
            {
                return 141;
            }
        }

        public override string levelConstraintName
        {
            get
            {
                return SubSystemType.RealPVP.ToString();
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
            RealPVPFinishFightRequest realPVPFinishFightRequest = new RealPVPFinishFightRequest();
            realPVPFinishFightRequest.Deserialize(str);
            return realPVPFinishFightRequest;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<RealPVPFinishFightRequest>(this);
        }

        public override void Deserialize(string str)
        {
            // Decodes into a separate instance and copies its fields across. A null result returns
            // early, so the default ArenaFightData and the empty pageList stay in place.
            RealPVPFinishFightRequest pvpFinishFightRequest = OperationBase.Deserialize<RealPVPFinishFightRequest>(str);
            if (pvpFinishFightRequest == null)
                return;
            // Takes over the decoded ArenaFightData object rather than copying its contents.
            this.realPVPFightData = pvpFinishFightRequest.realPVPFightData;
            pageList = pvpFinishFightRequest.pageList;
        }
    }
}
