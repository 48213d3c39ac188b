/*
 * Carries the GameOPResultCode that answers SetLeader, under the same code byte as
 * SetLeaderRequest.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class SetLeaderResponse : ResponseBase
    {
        public SetLeaderResponse(GameOPResultCode resultCode)
        {
            this.resultCode = resultCode;
        }

        public override byte Code
        {
            get { return (byte) OperationCode.SetLeader; }
        }

        /// <summary>
        /// Builds a blank response through the private constructor, then copies the decoded
        /// resultCode into it; if decoding gives null, the enum's zero value remains.
        /// </summary>
        override public ResponseBase CreateInstanceFromString(string str)
        {
            var result = new SetLeaderResponse();
            result.Deserialize(str);
            return result;
        }

        override public string Serialize()
        {
            return OperationBase.Serialize<SetLeaderResponse>(this);
        }

        override public void Deserialize(string str)
        {
            var operation = OperationBase.Deserialize<SetLeaderResponse>(str);
            if (operation != null)
            {
                resultCode = operation.resultCode;
            }
        }

        private SetLeaderResponse()
        {
        }

        /// <summary>
        /// The sole serialized member, at tag 10.
        /// </summary>
        [ProtoMember(10)] public GameOPResultCode resultCode;
    }
}
