/*
 * Carries a raid-boss list request, which has no data of its own besides the shared pageList, as a
 * protobuf-net contract. CreateInstanceFromString builds a blank instance and fills it through
 * Deserialize. Serialize encodes the whole object through OperationBase. Code 102 is shared with
 * GetRaidBossListResponse, and levelConstraintName reports SubSystemType.NoConstraint as a string.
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
    public class GetRaidBossListRequest : RequestBase
    {
        /// <summary>
        /// The only serialized field, at tag 1, and it starts as an empty list.
        /// </summary>
        [ProtoMember(1)]
        private List<DorvimexTuple<string, DateTime>> _pageList = new List<DorvimexTuple<string, DateTime>>();

        private GetRaidBossListRequest()
        {

        }

        /// <summary>
        /// The int argument is never read. It only gives outside callers a public constructor,
        /// since the parameterless one is private.
        /// </summary>
        public GetRaidBossListRequest(int dummy)
        {
        }

        public override byte Code { get { return 102; } }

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
            GetRaidBossListRequest nickNameRequest = new GetRaidBossListRequest();
            nickNameRequest.Deserialize(str);
            return nickNameRequest;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<GetRaidBossListRequest>(this);
        }

        public override void Deserialize(string str)
        {
            // The null test is written the other way round from the sibling classes, but the
            // effect is the same: a null decode leaves pageList unchanged.
            var request = OperationBase.Deserialize<GetRaidBossListRequest>(str);
            if (request != null)
            {
                pageList = request.pageList;
            }
        }
    }
}
