/*
 * Carries a request to start a real-time PVP fight against the player with the given
 * defenderPlayerKey, plus a float waitingTime and the shared pageList, as a protobuf-net contract.
 * Serialize encodes the whole object through OperationBase. CreateInstanceFromString builds a
 * blank instance and fills it through Deserialize. Code 140 matches RealPVPStartFightResponse, and
 * levelConstraintName reports SubSystemType.RealPVP.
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
    public class RealPVPStartFightRequest : RequestBase
    {
        /// <summary>
        /// Sent at tag 10 exactly as given. No check here rejects 0 or negative keys.
        /// </summary>
        [ProtoMember(10)]
        public int defenderPlayerKey;
        /// <summary>
        /// A float at tag 20, so fractional values survive the round trip. Nothing here limits its
        /// range.
        /// </summary>
        [ProtoMember(20)]
        public float waitingTime;
        /// <summary>
        /// Tag 1 and empty at construction, following the layout of the other requests.
        /// </summary>
        [ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        private RealPVPStartFightRequest()
            : base()
        {
        }

        /// <summary>
        /// Stores both values unchanged; pageList keeps its empty starting list.
        /// </summary>
        public RealPVPStartFightRequest(
            int defenderPlayerKey,
            float waitingTime)
            : base()
        {
            this.defenderPlayerKey = defenderPlayerKey;
            this.waitingTime = waitingTime;
        }

        public override byte Code
        {
            get
            {
                return 140;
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
            RealPVPStartFightRequest startFightRequest = new RealPVPStartFightRequest();
            startFightRequest.Deserialize(str);
            return startFightRequest;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<RealPVPStartFightRequest>(this);
        }

        public override void Deserialize(string str)
        {
            // Decodes into a separate object and copies its fields across. A null result returns
            // early, so a blank instance keeps defenderPlayerKey = 0, waitingTime = 0 and an empty
            // pageList.
            RealPVPStartFightRequest startFightRequest = OperationBase.Deserialize<RealPVPStartFightRequest>(str);
            if (startFightRequest == null)
                return;
            defenderPlayerKey = startFightRequest.defenderPlayerKey;
            waitingTime = startFightRequest.waitingTime;
            // Adopts the decoded list object itself.
            pageList = startFightRequest.pageList;
        }
    }
}
