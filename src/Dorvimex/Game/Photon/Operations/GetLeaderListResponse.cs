/*
 * Answers GetLeaderList with a GameOPResultCode and a map from PlayerPartialData to HeroDBEntity.
 * It follows the same steps as the other operations: serialize to a string, then decode into a
 * blank instance and copy the fields.
 */
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GetLeaderListResponse : ResponseBase
    {
        public GetLeaderListResponse(GameOPResultCode resultCode, Dictionary<PlayerPartialData, HeroDBEntity> leaderList)
        {
            this.resultCode = resultCode;
            this.leaderList = leaderList;
        }

        public override byte Code
        {
            get { return (byte) OperationCode.GetLeaderList; }
        }

        override public ResponseBase CreateInstanceFromString(string str)
        {
            var result = new GetLeaderListResponse();
            result.Deserialize(str);
            return result;
        }

        override public string Serialize()
        {
            return OperationBase.Serialize<GetLeaderListResponse>(this);
        }

        override public void Deserialize(string str)
        {
            var operation = OperationBase.Deserialize<GetLeaderListResponse>(str);
            // When decoding yields null, resultCode and leaderList keep their existing values.
            if (operation != null)
            {
                resultCode = operation.resultCode;
                leaderList = operation.leaderList;
            }
        }

        private GetLeaderListResponse()
        {
        }

        [ProtoMember(10)] public GameOPResultCode resultCode;
        /// <summary>
        /// Has no initializer, so it holds null after the private constructor, or after a
        /// constructor call with null, until decoding sets it.
        /// </summary>
        [ProtoMember(20)] public Dictionary<PlayerPartialData, HeroDBEntity> leaderList;
    }
}
