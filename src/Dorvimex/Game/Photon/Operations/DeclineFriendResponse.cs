/*
 * Carries the single result code that answers the DeclineFriend operation. It is serialized under
 * protobuf tag 10, and Code gives the same byte as DeclineFriendRequest.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class DeclineFriendResponse : ResponseBase
    {
        [ProtoMember(10)]
        public Game.Utilities.GameOPResultCode result;

        DeclineFriendResponse() { }

        public DeclineFriendResponse(
            Dorvimex.Game.Utilities.GameOPResultCode result)
        {
            this.result = result;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.DeclineFriend;
            }
        }
        public override ResponseBase CreateInstanceFromString(string str)
        {
            DeclineFriendResponse ret = new DeclineFriendResponse();
            ret.Deserialize(str);
            return ret;
        }
        public override string Serialize()
        {
            return OperationBase.Serialize<DeclineFriendResponse>(this);
        }
        /// <summary>
        /// Replaces result only when the string deserializes to an object. Otherwise the existing
        /// value, the enum default for a blank instance, remains.
        /// </summary>
        public override void Deserialize(string str)
        {
            DeclineFriendResponse obj = OperationBase.Deserialize<DeclineFriendResponse>(str);
            if (obj != null)
            {
                this.result = obj.result;
            }
        }
    }
}
