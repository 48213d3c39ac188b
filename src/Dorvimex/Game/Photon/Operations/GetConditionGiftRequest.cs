/*
 * Carries a GetConditionGift request holding a player key plus pageList. Serialize turns it into a
 * string, and CreateInstanceFromString rebuilds it by running Deserialize on a blank instance.
 */
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GetConditionGiftRequest : RequestBase
    {
        public GetConditionGiftRequest(int playerKey)
        {
            this.playerKey = playerKey;
        }
        
        public override string levelConstraintName
        {
            // Yields the enum member's name, "NoConstraint", as the constraint string the base
            // class asks for.
            get { return SubSystemType.NoConstraint.ToString(); }
        }

        public override byte Code
        {
            get { return (byte) OperationCode.GetConditionGift; }
        }


        override public RequestBase CreateInstanceFromString(string str)
        {
            var result = new GetConditionGiftRequest();
            result.Deserialize(str);
            return result;
        }

        override public string Serialize()
        {
            return OperationBase.Serialize<GetConditionGiftRequest>(this);
        }

        override public void Deserialize(string str)
        {
            var operation = OperationBase.Deserialize<GetConditionGiftRequest>(str);
            // If decoding gives null, the fields keep their current values; for a fresh instance
            // that means playerKey 0 and an empty pageList.
            if (operation != null)
            {
                playerKey = operation.playerKey;
                pageList = operation.pageList;
            }
        }

        private GetConditionGiftRequest()
        {
        }

        [ProtoMember(10)] public int playerKey;
        [ProtoMember(1)] private List<DorvimexTuple<string, System.DateTime>> _pageList = new List<DorvimexTuple<string, System.DateTime>>();
        public override List<DorvimexTuple<string, System.DateTime>> pageList { get { return _pageList; } set { _pageList = value; } }
    }
}
