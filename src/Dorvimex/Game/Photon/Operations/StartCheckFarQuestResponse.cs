/*
 * Carries the reply to the StartCheckFarQuest operation: a result code under protobuf tag 10 and
 * the FarQuestFightData under tag 20. Code is the same as StartCheckFarQuestRequest.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.IngameData;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class StartCheckFarQuestResponse : ResponseBase
    {
        [ProtoMember(10)]
        public Game.Utilities.GameOPResultCode result;
        /// <summary>
        /// Defaults to a new FarQuestFightData, but the constructor and Deserialize overwrite it
        /// with the reference they are given.
        /// </summary>
        [ProtoMember(20)]
        public FarQuestFightData fightData = new FarQuestFightData();

        StartCheckFarQuestResponse() { }

        public StartCheckFarQuestResponse(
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
                return (byte)OperationCode.StartCheckFarQuest;
            }
        }
        public override ResponseBase CreateInstanceFromString(string str)
        {
            StartCheckFarQuestResponse ret = new StartCheckFarQuestResponse();
            ret.Deserialize(str);
            return ret;
        }
        public override string Serialize()
        {
            return OperationBase.Serialize<StartCheckFarQuestResponse>(this);
        }
        /// <summary>
        /// Copies both fields only when the string decodes to an object. Otherwise the existing
        /// result and fightData remain.
        /// </summary>
        public override void Deserialize(string str)
        {
            StartCheckFarQuestResponse obj = OperationBase.Deserialize<StartCheckFarQuestResponse>(str);
            if (obj != null)
            {
                this.result = obj.result;
                this.fightData = obj.fightData;
            }
        }
    }
}
