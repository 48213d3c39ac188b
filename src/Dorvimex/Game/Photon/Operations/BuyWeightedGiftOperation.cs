/*
 * Carries a weighted gift purchase between client and server as two protobuf contracts that share
 * the BuyWeightedGift op code. The request holds the chosen gift id plus the page list that every
 * request here carries. The response reports a result code, the item spent, the items gained, the
 * updated weighted gift entity and per-key record lists. Both types become strings through
 * OperationBase.Serialize and come back through CreateInstanceFromString, which builds an empty
 * instance with the private constructor and lets Deserialize copy each decoded field onto it.
 */
using System.Collections.Generic;
using Dorvimex.Core;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class BuyWeightedGiftRequest : RequestBase
    {    
        /// <summary>
        /// Tag 1 holds the page list and payload fields start at 10; these tag numbers must stay
        /// unchanged so that strings serialized earlier decode into the same fields.
        /// </summary>
        [ProtoMember(1)] private List<DorvimexTuple<string, System.DateTime>> _pageList = new List<DorvimexTuple<string, System.DateTime>>();
        [ProtoMember(10)] public int giftId;

        private BuyWeightedGiftRequest() { }

        public BuyWeightedGiftRequest(int giftId)
        {
            this.giftId = giftId;
        }

        public override byte Code
        {
            get { return (byte)GameOPCode.BuyWeightedGift; }
        }

        public override string levelConstraintName
        {
            get { return SubSystemType.NoConstraint.ToString(); }
        }

        public override List<DorvimexTuple<string, System.DateTime>> pageList
        {
            get { return _pageList; }
            set { _pageList = value; }
        }

        /// <summary>
        /// If decoding returns null, the returned request keeps its defaults: giftId 0 and an empty
        /// page list.
        /// </summary>
        public override RequestBase CreateInstanceFromString(string str)
        {
            BuyWeightedGiftRequest t = new BuyWeightedGiftRequest();
            t.Deserialize(str);
            return t;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<BuyWeightedGiftRequest>(this);
        }

        public override void Deserialize(string str)
        {
            BuyWeightedGiftRequest t = OperationBase.Deserialize<BuyWeightedGiftRequest>(str);
            // A null decode leaves this instance untouched. Otherwise the decoded references are
            // adopted as they are, not copied, so any new ProtoMember field must also be copied
            // here or it is lost.
            if (t != null)
            {
			giftId = t.giftId;
			pageList = t.pageList;
            }
        }
        
    }
}

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class BuyWeightedGiftResponse : ResponseBase
    {
        [ProtoMember(10)] public GameOPResultCode result;
        [ProtoMember(20)] public ItemDBEntity costItem = new ItemDBEntity();
        [ProtoMember(30)] public List<ItemDBEntity> gainItemList = new List<ItemDBEntity>();
        /// <summary>
        /// Unlike costItem and gainItemList, these two fields have no initializer. They stay null
        /// when the instance is built through the private constructor and the string decodes to
        /// null.
        /// </summary>
        [ProtoMember(40)] public WeightedGiftDBEntity newDbData;
        [ProtoMember(50)] public Dictionary<int, List<XOperation_WeightedGiftRecord>> newWeightedGiftRecords;

        private BuyWeightedGiftResponse() { }

        public BuyWeightedGiftResponse(GameOPResultCode result, ItemDBEntity costItem, List<ItemDBEntity> gainItemList,
            WeightedGiftDBEntity newDbData, Dictionary<int, List<XOperation_WeightedGiftRecord>> newWeightedGiftRecords)
        {
            this.result = result;
            this.costItem = costItem;
            this.gainItemList = gainItemList;
            this.newDbData = newDbData;
            this.newWeightedGiftRecords = newWeightedGiftRecords;
        }

        public override byte Code
        {
            get { return (byte)GameOPCode.BuyWeightedGift; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            BuyWeightedGiftResponse t = new BuyWeightedGiftResponse();
            t.Deserialize(str);
            return t;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<BuyWeightedGiftResponse>(this);
        }

        public override void Deserialize(string str)
        {
            BuyWeightedGiftResponse t = OperationBase.Deserialize<BuyWeightedGiftResponse>(str);
            if (t != null)
            {
                result = t.result;
			costItem = t.costItem;
			gainItemList = t.gainItemList;
			newDbData = t.newDbData;
			newWeightedGiftRecords = t.newWeightedGiftRecords;
            }
        }
        
    }
}
