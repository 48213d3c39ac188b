/*
 * Carries the result code for the AddFriend operation under protobuf tag 10. Code returns the same
 * byte as AddFriendRequest, so a request and its response can be matched by code.
 */
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class AddFriendResponse : ResponseBase
    {
        [ProtoMember(10)]
        public Game.Utilities.GameOPResultCode result;

        AddFriendResponse() { }

        public AddFriendResponse(
            Dorvimex.Game.Utilities.GameOPResultCode result)
        {
            this.result = result;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.AddFriend;
            }
        }
        public override ResponseBase CreateInstanceFromString(string str)
        {
            AddFriendResponse ret = new AddFriendResponse();
            ret.Deserialize(str);
            return ret;
        }
        public override string Serialize()
        {
            return OperationBase.Serialize<AddFriendResponse>(this);
        }
        /// <summary>
        /// A null deserialization result leaves result unchanged, so a failed parse looks the same
        /// as the enum's default value.
        /// </summary>
        public override void Deserialize(string str)
        {
            AddFriendResponse obj = OperationBase.Deserialize<AddFriendResponse>(str);
            if (obj != null)
            {
                this.result = obj.result;
            }
        }
    }
}
