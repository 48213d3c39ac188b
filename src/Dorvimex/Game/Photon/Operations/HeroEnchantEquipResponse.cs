/*
 * Carries the reply to an equipment enchant as Code 19, the same value as HeroEnchantEquipRequest.
 * It holds a result code, the hero id and the equipment position, under tags 10, 20 and 30. The
 * public constructor sets all three fields. CreateInstanceFromString restores them by running
 * Deserialize on an empty instance, and Serialize hands the object to OperationBase.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class HeroEnchantEquipResponse : ResponseBase
    {
       /// <summary>
       /// Defaults to Success, which is what remains when Deserialize finds no data to copy.
       /// </summary>
       [ProtoMember(10)] public GameOPResultCode result = GameOPResultCode.Success;

        [ProtoMember(20)] public int heroId;

        [ProtoMember(30)] public int equipPos;

        private HeroEnchantEquipResponse() { }

        public HeroEnchantEquipResponse(GameOPResultCode result, int heroId, int equipPos)
        {
            this.result = result;
            this.heroId = heroId;
            this.equipPos = equipPos;
        }

        public override byte Code
        {
            get { return 19; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var ret = new HeroEnchantEquipResponse();
            ret.Deserialize(str);
            return ret;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<HeroEnchantEquipResponse>(this);
        }

        public override void Deserialize(string str)
        {
            var tmp = OperationBase.Deserialize<HeroEnchantEquipResponse>(str);

            // A null copy makes the method return without touching result, heroId or equipPos.
            if (tmp == null)
                return;

            result = tmp.result;
            heroId = tmp.heroId;
            equipPos = tmp.equipPos;
        }
    }
}
