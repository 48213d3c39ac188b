/*
 * Carries the GameOPResultCode that answers the AcceptFriend operation. Code returns the same
 * operation code as AcceptFriendRequest, which pairs the two messages, and the result travels
 * under protobuf tag 10.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class AcceptFriendResponse : ResponseBase
    {
        [ProtoMember(10)]
        public Game.Utilities.GameOPResultCode result;

        AcceptFriendResponse() { }

        public AcceptFriendResponse(
            Dorvimex.Game.Utilities.GameOPResultCode result)
        {
            this.result = result;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.AcceptFriend;
            }
        }
        public override ResponseBase CreateInstanceFromString(string str)
        {
            AcceptFriendResponse ret = new AcceptFriendResponse();
            ret.Deserialize(str);
            return ret;
        }
        public override string Serialize()
        {
            return OperationBase.Serialize<AcceptFriendResponse>(this);
        }
        /// <summary>
        /// Copies the result out of a separately deserialized object. When
        /// OperationBase.Deserialize returns null, the current result is kept, so an instance built
        /// by CreateInstanceFromString stays at the enum's default value.
        /// </summary>
        public override void Deserialize(string str)
        {
            AcceptFriendResponse obj = OperationBase.Deserialize<AcceptFriendResponse>(str);
            if (obj != null)
            {
                this.result = obj.result;
            }
        }
    }
}
