/*
 * Carries the reply to a hero enchant unlock as Code 128: a result code under tag 10 and a hero
 * entity under tag 20. The public constructor sets both fields. CreateInstanceFromString makes an
 * empty instance and copies both fields in through Deserialize, and Serialize hands the object to
 * OperationBase.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class HeroEnchantUnlockResponse : ResponseBase
    {
        [ProtoMember(10)] public GameOPResultCode result = GameOPResultCode.Success;

        /// <summary>
        /// Has no initializer, so it is null unless the constructor or Deserialize provides an
        /// entity; a failure reply may also have been built with null.
        /// </summary>
        [ProtoMember(20)] public HeroDBEntity hero;

        private HeroEnchantUnlockResponse () {
        }

        public HeroEnchantUnlockResponse (GameOPResultCode result,  HeroDBEntity hero)
        {
            this.result = result;
            this.hero = hero;
        }

        public override byte Code {

            get { return 128; }
        }

        public override ResponseBase CreateInstanceFromString(string str){
            var ret = new HeroEnchantUnlockResponse();
            ret.Deserialize(str);
            return ret;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<HeroEnchantUnlockResponse>(this);
        }

        public override void Deserialize(string str)
        {
            var tmp = OperationBase.Deserialize<HeroEnchantUnlockResponse>(str);

            // On a null copy the result stays Success and hero stays whatever it was, null on a
            // fresh instance.
            if (tmp == null)
                return;

            result = tmp.result;
            hero = tmp.hero;
        }
    }
}
