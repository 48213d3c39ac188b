/*
 * Answers RestartGame with a single GameOPResultCode, turned into a string by Serialize and
 * restored by CreateInstanceFromString.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class RestartGameResponse : ResponseBase
    {
        public RestartGameResponse(GameOPResultCode resultCode)
        {
            this.resultCode = resultCode;
        }

        public override byte Code
        {
            get { return (byte) OperationCode.RestartGame; }
        }

        override public ResponseBase CreateInstanceFromString(string str)
        {
            var result = new RestartGameResponse();
            result.Deserialize(str);
            return result;
        }

        override public string Serialize()
        {
            return OperationBase.Serialize<RestartGameResponse>(this);
        }

        override public void Deserialize(string str)
        {
            var operation = OperationBase.Deserialize<RestartGameResponse>(str);
            // If decoding returns null, resultCode keeps its value, which for a fresh instance is
            // the enum's zero value.
            if (operation != null)
            {
                resultCode = operation.resultCode;
            }
        }

        private RestartGameResponse()
        {
        }

        /// <summary>
        /// This is the only field, at tag 10, so the payload of this type is just that code.
        /// </summary>
        [ProtoMember(10)] public GameOPResultCode resultCode;
    }
}
