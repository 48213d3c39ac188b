/*
 * Holds the reply to a raid-boss reward request: a result code and a list of ItemDBEntity rewards.
 * Code 103 pairs it with GetRaidBossRewardRequest. It uses the same string round trip as the other
 * responses, with a private constructor for blank instances and a Deserialize that copies fields
 * from a separately decoded object.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GetRaidBossRewardResponse : ResponseBase
    {
        /// <summary>
        /// Tag 10. It has to stay stable for peers that decode this class.
        /// </summary>
        [ProtoMember(10)]
        public GameOPResultCode resultCode;

        /// <summary>
        /// Starts empty, but the public constructor overwrites it with the caller's list, null
        /// included, so readers cannot assume a non-null list.
        /// </summary>
        [ProtoMember(20)]
        public List<ItemDBEntity> rewardList = new List<ItemDBEntity>();

        private GetRaidBossRewardResponse()
        {
        }

        /// <summary>
        /// Stores the reward list by reference, so later changes to the caller's list show up here.
        /// </summary>
        public GetRaidBossRewardResponse(
            GameOPResultCode resultCode,
            List<ItemDBEntity> rewardList)
        {
            this.resultCode = resultCode;
            this.rewardList = rewardList;
        }

        public override byte Code
        {
            get
            {
                return 103;
            }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            GetRaidBossRewardResponse raidBossRewardResponse = new GetRaidBossRewardResponse();
            raidBossRewardResponse.Deserialize(str);
            return raidBossRewardResponse;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<GetRaidBossRewardResponse>(this);
        }

        public override void Deserialize(string str)
        {
            // A null decode result leaves resultCode and rewardList as they were.
            GetRaidBossRewardResponse raidBossRewardResponse = OperationBase.Deserialize<GetRaidBossRewardResponse>(str);
            if (raidBossRewardResponse == null)
                return;
            resultCode = raidBossRewardResponse.resultCode;
            // Adopts the decoded list object itself.
            rewardList = raidBossRewardResponse.rewardList;
        }
    }
}
