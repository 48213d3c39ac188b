/*
 * Holds the reply to a raid-boss list request: a result code at tag 10 and a list of
 * RaidBossDBEntity at tag 20. Code 102 pairs it with GetRaidBossListRequest. It turns into a
 * string and back the same way as the other responses: CreateInstanceFromString makes a blank
 * object, and Deserialize copies the decoded fields into it.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GetRaidBossListResponse : ResponseBase
    {
        /// <summary>
        /// Tag 10 for resultCode, unlike the responses that put it at tag 5. Each class's tags are
        /// independent, so this only has to match peers of this same class.
        /// </summary>
        [ProtoMember(10)]
        public GameOPResultCode resultCode;

        /// <summary>
        /// Starts empty, but the public constructor replaces it with the caller's list, which may
        /// be null.
        /// </summary>
        [ProtoMember(20)]
        public List<RaidBossDBEntity> raidBossList = new List<RaidBossDBEntity>();

        private GetRaidBossListResponse()
        {
        }

        /// <summary>
        /// Stores the caller's list by reference rather than copying it.
        /// </summary>
        public GetRaidBossListResponse(
            GameOPResultCode resultCode,
            List<RaidBossDBEntity> raidBossList)
        {
            this.resultCode = resultCode;
            this.raidBossList = raidBossList;
        }

        public override byte Code
        {
            get
            {
                return 102;
            }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            GetRaidBossListResponse raidBossListResponse = new GetRaidBossListResponse();
            raidBossListResponse.Deserialize(str);
            return raidBossListResponse;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<GetRaidBossListResponse>(this);
        }

        public override void Deserialize(string str)
        {
            // A null decode returns early, so a blank instance keeps its default resultCode and
            // empty list.
            GetRaidBossListResponse raidBossListResponse = OperationBase.Deserialize<GetRaidBossListResponse>(str);
            if (raidBossListResponse == null)
                return;
            resultCode = raidBossListResponse.resultCode;
            // Adopts the decoded list object itself.
            raidBossList = raidBossListResponse.raidBossList;
        }
    }
}
