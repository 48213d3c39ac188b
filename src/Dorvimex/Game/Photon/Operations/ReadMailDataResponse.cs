/*
 * Reports the outcome of ReadMailData as a GameOPResultCode and the list of ItemDBEntity items
 * gained. It is serialized to a string and restored through CreateInstanceFromString.
 */
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class ReadMailDataResponse : ResponseBase
    {
        public ReadMailDataResponse(
            GameOPResultCode result,
            List<ItemDBEntity> gainItems
        )
        {
            this.result = result;
            this.gainItems = gainItems;
        }

        public override byte Code
        {
            get { return (byte) OperationCode.ReadMailData; }
        }

        /// <summary>
        /// The local named result is the new response, not the result field; Deserialize fills that
        /// instance's fields.
        /// </summary>
        override public ResponseBase CreateInstanceFromString(string str)
        {
            var result = new ReadMailDataResponse();
            result.Deserialize(str);
            return result;
        }

        override public string Serialize()
        {
            return OperationBase.Serialize<ReadMailDataResponse>(this);
        }

        override public void Deserialize(string str)
        {
            var operation = OperationBase.Deserialize<ReadMailDataResponse>(str);
            if (operation != null)
            {
                result = operation.result;
                gainItems = operation.gainItems;
            }
        }

        private ReadMailDataResponse()
        {
        }

        [ProtoMember(10)] public GameOPResultCode result;
        /// <summary>
        /// Tag 20 follows result at tag 10. The list starts empty, so a fresh instance with nothing
        /// decoded reports no items.
        /// </summary>
        [ProtoMember(20)] public List<ItemDBEntity> gainItems = new List<ItemDBEntity>();
    }
}
