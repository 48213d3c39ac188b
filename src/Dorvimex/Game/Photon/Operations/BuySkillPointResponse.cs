/*
 * Carries the reply to a skill-point purchase: a result code, the item taken as the price and the
 * skill points gained, under protobuf tags 10, 20 and 30. It returns Code 47, the same as
 * BuySkillPointRequest. A sender passes all three values to the public constructor and calls
 * Serialize. A receiver goes through CreateInstanceFromString, which fills an empty instance with
 * Deserialize.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class BuySkillPointResponse : ResponseBase
    {
        [ProtoMember(10)] public GameOPResultCode result;

        /// <summary>
        /// Starts as an empty entity, so an instance built by the private constructor never holds
        /// null here; the public constructor and Deserialize store whatever reference they are
        /// given.
        /// </summary>
        [ProtoMember(20)] public ItemDBEntity priceItem = new ItemDBEntity();

        [ProtoMember(30)] public int gainSkillPoint;

        private BuySkillPointResponse ()
        {
            
        }

        public BuySkillPointResponse (GameOPResultCode result, ItemDBEntity priceItem, int gainSkillPoint)
        {
            this.result = result;
            this.priceItem = priceItem;
            this.gainSkillPoint = gainSkillPoint;
        }

        public override byte Code{
            get{
                return 47;
            }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var ret = new BuySkillPointResponse();
            ret.Deserialize(str);
            return ret;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<BuySkillPointResponse>(this);
        }

        public override void Deserialize(string str)
        {
            var tmp = OperationBase.Deserialize<BuySkillPointResponse>(str);

            // On a null copy all three fields keep their values; after CreateInstanceFromString
            // that means the default result code, the empty price entity and a gain of 0.
            if (tmp == null)
                return;

            result = tmp.result;
            priceItem = tmp.priceItem;
            gainSkillPoint = tmp.gainSkillPoint;
        }
    }
}
