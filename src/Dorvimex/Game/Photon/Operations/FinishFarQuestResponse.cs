/*
 * Carries the reply to the FinishFarQuest operation: a result code under protobuf tag 10 and a
 * FarQuestFightData under tag 20. Code matches FinishFarQuestRequest.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.IngameData;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class FinishFarQuestResponse : ResponseBase
    {
        [ProtoMember(10)]
        public Game.Utilities.GameOPResultCode result;
        /// <summary>
        /// Initialized to an empty FarQuestFightData so a blank instance has a non-null value, but
        /// the constructor argument replaces it and may be null.
        /// </summary>
        [ProtoMember(20)]
        public FarQuestFightData fightData = new FarQuestFightData();

        FinishFarQuestResponse() { }

        public FinishFarQuestResponse(
            Dorvimex.Game.Utilities.GameOPResultCode result,
            FarQuestFightData fightData)
        {
            this.result = result;
            this.fightData = fightData;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.FinishFarQuest;
            }
        }
        public override ResponseBase CreateInstanceFromString(string str)
        {
            FinishFarQuestResponse ret = new FinishFarQuestResponse();
            ret.Deserialize(str);
            return ret;
        }
        public override string Serialize()
        {
            return OperationBase.Serialize<FinishFarQuestResponse>(this);
        }
        /// <summary>
        /// Both fields are copied only when deserialization yields an object. Otherwise the
        /// previous values remain.
        /// </summary>
        public override void Deserialize(string str)
        {
            FinishFarQuestResponse obj = OperationBase.Deserialize<FinishFarQuestResponse>(str);
            if (obj != null)
            {
                this.result = obj.result;
                this.fightData = obj.fightData;
            }
        }
    }
}
