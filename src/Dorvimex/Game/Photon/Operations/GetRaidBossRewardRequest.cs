/*
 * Carries a request for a raid boss's reward, identified by an int raidBossKey, along with the
 * shared pageList, as a protobuf-net contract. Serialize encodes the whole object through
 * OperationBase. CreateInstanceFromString builds a blank instance and fills it through
 * Deserialize. Code 103 matches GetRaidBossRewardResponse, and levelConstraintName reports
 * SubSystemType.NoConstraint.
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
    public class GetRaidBossRewardRequest : RequestBase
    {
        /// <summary>
        /// Sent as given at tag 10. Nothing here checks its range, so 0 or a negative key is
        /// encoded like any other value.
        /// </summary>
        [ProtoMember(10)]
        public int raidBossKey;

        /// <summary>
        /// Tag 1, empty at construction, exposed through the pageList override.
        /// </summary>
        [ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        private GetRaidBossRewardRequest()
        {

        }

        /// <summary>
        /// Sets only raidBossKey; pageList keeps its empty starting list.
        /// </summary>
        public GetRaidBossRewardRequest(int raidBossKey)
        {
            this.raidBossKey = raidBossKey;
        }

        public override byte Code { get { return 103; } }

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
            GetRaidBossRewardRequest nickNameRequest = new GetRaidBossRewardRequest();
            nickNameRequest.Deserialize(str);
            return nickNameRequest;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<GetRaidBossRewardRequest>(this);
        }

        public override void Deserialize(string str)
        {
            // Copies both fields only when decoding succeeds. On null, a blank instance keeps
            // raidBossKey = 0 and an empty pageList.
            var request = OperationBase.Deserialize<GetRaidBossRewardRequest>(str);
            if (request != null)
            {
                raidBossKey = request.raidBossKey;
                // Takes over the decoded list object rather than its entries.
                pageList = request.pageList;
            }
        }
    }
}
