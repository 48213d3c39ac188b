/*
 * Carries the reply to a hero awakening as Code 116: a result code, the hero's id and the hero's
 * new data, under tags 10, 20 and 30. The public constructor fills all three fields for sending,
 * and Serialize hands the object to OperationBase. On receipt, CreateInstanceFromString makes an
 * empty instance and Deserialize copies the three fields from the parsed copy.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class HeroAwakenResponse : ResponseBase
    {
        /// <summary>
        /// Defaults to Success, so an instance that Deserialize leaves untouched still reports
        /// success.
        /// </summary>
        [ProtoMember(10)] public GameOPResultCode result = GameOPResultCode.Success;

        [ProtoMember(20)] public int heroId;

        /// <summary>
        /// Has no initializer, so it stays null unless the constructor or Deserialize supplies an
        /// entity.
        /// </summary>
        [ProtoMember(30)] public HeroDBEntity newHeroData;

        private HeroAwakenResponse() { }

        public HeroAwakenResponse(GameOPResultCode result, int heroId, HeroDBEntity newHeroData)
        {
            this.result = result;
            this.heroId = heroId;
            this.newHeroData = newHeroData;
        }

        public override byte Code
        {
            get { return 116; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var ret = new HeroAwakenResponse();
            ret.Deserialize(str);
            return ret;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<HeroAwakenResponse>(this);
        }

        public override void Deserialize(string str)
        {
            var tmp = OperationBase.Deserialize<HeroAwakenResponse>(str);

            // A null copy leaves result, heroId and newHeroData as they were before the call.
            if (tmp == null)
                return;

            result = tmp.result;
            heroId = tmp.heroId;
            newHeroData = tmp.newHeroData;
        }
    }
}
