/*
 * Carries the reply to a hero enchant as Code 129. It holds a result code, a map from
 * AttributeType to a float amount, and a list of returned items, under tags 10, 20 and 30. The
 * sender builds it with the three values and calls Serialize through OperationBase. The receiver
 * gets it from CreateInstanceFromString, which runs Deserialize on an empty instance.
 */
using System.Collections.Generic;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class HeroEnchantResponse : ResponseBase
    {
        [ProtoMember(10)] public GameOPResultCode result = GameOPResultCode.Success;

        /// <summary>
        /// Has no initializer, unlike returnItems, so it is null unless the constructor or
        /// Deserialize supplies a dictionary; check for null before enumerating it.
        /// </summary>
        [ProtoMember(20)] public Dictionary<AttributeType, float> addValue;

        /// <summary>
        /// Starts as an empty list, so the private constructor never leaves it null.
        /// </summary>
        [ProtoMember(30)] public List<ItemDBEntity> returnItems = new List<ItemDBEntity>();

        private HeroEnchantResponse() { }

        public HeroEnchantResponse(
            GameOPResultCode result, Dictionary<AttributeType, float> addValue, List<ItemDBEntity> returnItems)
        {
            this.result = result;
            this.addValue = addValue;
            this.returnItems = returnItems;
        }

        public override byte Code
        {
            get { return 129; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var ret = new HeroEnchantResponse();
            ret.Deserialize(str);
            return ret;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<HeroEnchantResponse>(this);
        }

        public override void Deserialize(string str)
        {
            var tmp = OperationBase.Deserialize<HeroEnchantResponse>(str);

            // A null copy leaves addValue, which is null on a fresh instance, and the other fields
            // unchanged.
            if (tmp == null)
                return;

            result = tmp.result;
            addValue = tmp.addValue;
            returnItems = tmp.returnItems;
        }
    }
}
