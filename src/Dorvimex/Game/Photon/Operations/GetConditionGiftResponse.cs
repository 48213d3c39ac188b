/*
 * Carries the answer to GetConditionGift: a GameOPResultCode and the list of ItemDBEntity items
 * gained. It reports OperationCode.GetConditionGift, the same code byte as
 * GetConditionGiftRequest.
 */
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class GetConditionGiftResponse : ResponseBase
    {
        public GetConditionGiftResponse(GameOPResultCode result, List<ItemDBEntity> gainItems)
        {
            this.result = result;
            this.gainItems = gainItems;
        }

        public override byte Code
        {
            get { return (byte) OperationCode.GetConditionGift; }
        }

        override public ResponseBase CreateInstanceFromString(string str)
        {
            var result = new GetConditionGiftResponse();
            result.Deserialize(str);
            return result;
        }

        override public string Serialize()
        {
            return OperationBase.Serialize<GetConditionGiftResponse>(this);
        }

        override public void Deserialize(string str)
        {
            var operation = OperationBase.Deserialize<GetConditionGiftResponse>(str);
            // On a null decode, result and gainItems are left as they were; otherwise the decoded
            // list is taken over by reference, not copied.
            if (operation != null)
            {
                result = operation.result;
                gainItems = operation.gainItems;
            }
        }

        private GetConditionGiftResponse()
        {
        }

        [ProtoMember(10)] public GameOPResultCode result;
        /// <summary>
        /// Starts empty, so an instance built by CreateInstanceFromString exposes null here only if
        /// the decoded object carries null.
        /// </summary>
        [ProtoMember(20)] public List<ItemDBEntity> gainItems = new List<ItemDBEntity>();
    }
}
