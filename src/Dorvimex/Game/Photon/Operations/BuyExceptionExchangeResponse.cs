/*
 * Carries the reply to the BuyExceptionExchange operation: a result code, the main id, the updated
 * ExceptionExchangeDBEntity, a list of gained items and one deleted item. These use protobuf tags
 * 10 to 50. Code matches BuyExceptionExchangeRequest, and the string round trip goes through
 * OperationBase as in the other messages.
 */
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class BuyExceptionExchangeResponse : ResponseBase
    {
        [ProtoMember(10)]
        public Game.Utilities.GameOPResultCode resultCode;
        [ProtoMember(20)]
        public int mainId;
        [ProtoMember(30)]
        public ExceptionExchangeDBEntity dbData;
        /// <summary>
        /// Initialized to an empty list, so a default-constructed instance does not start with null
        /// here. The public constructor and Deserialize replace it with whatever reference they
        /// receive, including null.
        /// </summary>
        [ProtoMember(40)]
        public List<ItemDBEntity> gainItems = new List<ItemDBEntity>();
        /// <summary>
        /// Starts as a new ItemDBEntity rather than null, but the constructor argument overwrites
        /// it.
        /// </summary>
        [ProtoMember(50)]
        public ItemDBEntity deleteItem = new ItemDBEntity();

        BuyExceptionExchangeResponse() { }

        public BuyExceptionExchangeResponse(
            Dorvimex.Game.Utilities.GameOPResultCode resultCode,
            int mainId,
            ExceptionExchangeDBEntity dbData,
            List<ItemDBEntity> gainItems,
            ItemDBEntity deleteItem)
        {
            this.resultCode = resultCode;
            this.mainId = mainId;
            this.dbData = dbData;
            this.gainItems = gainItems;
            this.deleteItem = deleteItem;
        }

        public override byte Code
        {
            get
            {
                return (byte)OperationCode.BuyExceptionExchange;
            }
        }
        public override ResponseBase CreateInstanceFromString(string str)
        {
            BuyExceptionExchangeResponse ret = new BuyExceptionExchangeResponse();
            ret.Deserialize(str);
            return ret;
        }
        public override string Serialize()
        {
            return OperationBase.Serialize<BuyExceptionExchangeResponse>(this);
        }
        /// <summary>
        /// Every field, including both item references, is taken from the deserialized object. A
        /// null result leaves all five fields as they were.
        /// </summary>
        public override void Deserialize(string str)
        {
            BuyExceptionExchangeResponse obj = OperationBase.Deserialize<BuyExceptionExchangeResponse>(str);
            if (obj != null)
            {
                this.resultCode = obj.resultCode;
                this.mainId = obj.mainId;
                this.dbData = obj.dbData;
                this.gainItems = obj.gainItems;
                this.deleteItem = obj.deleteItem;
            }
        }
    }
}
