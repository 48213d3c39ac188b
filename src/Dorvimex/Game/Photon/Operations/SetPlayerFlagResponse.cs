/*
 * Returns the GameOPResultCode for SetPlayerFlag, using the same string round trip through
 * OperationBase as the request.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class SetPlayerFlagResponse : ResponseBase
    {
        public SetPlayerFlagResponse(GameOPResultCode resultCode)
        {
            this.resultCode = resultCode;
        }

        public override byte Code
        {
            get { return (byte) OperationCode.SetPlayerFlag; }
        }

        /// <summary>
        /// Deserialize runs on a new blank instance, so each call hands the caller a separate
        /// object.
        /// </summary>
        override public ResponseBase CreateInstanceFromString(string str)
        {
            var result = new SetPlayerFlagResponse();
            result.Deserialize(str);
            return result;
        }

        override public string Serialize()
        {
            return OperationBase.Serialize<SetPlayerFlagResponse>(this);
        }

        override public void Deserialize(string str)
        {
            var operation = OperationBase.Deserialize<SetPlayerFlagResponse>(str);
            // resultCode changes only when decoding yields an object.
            if (operation != null)
            {
                resultCode = operation.resultCode;
            }
        }

        private SetPlayerFlagResponse()
        {
        }

        /// <summary>
        /// The single serialized member, at tag 10; a fresh instance holds the enum's zero value
        /// until decoded.
        /// </summary>
        [ProtoMember(10)] public GameOPResultCode resultCode;
    }
}
