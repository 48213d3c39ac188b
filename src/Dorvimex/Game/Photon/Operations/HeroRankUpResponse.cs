/*
 * Carries the reply to a hero rank-up as Code 16: a result code under tag 10 and the hero id under
 * tag 20. The public constructor sets both fields. CreateInstanceFromString makes an empty
 * instance through the private constructor and runs Deserialize to copy both fields from the
 * parsed copy, while Serialize delegates to OperationBase.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;


namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class HeroRankUpResponse : ResponseBase
    {
        /// <summary>
        /// Defaults to Success, so an instance left untouched by Deserialize reports success for
        /// hero 0.
        /// </summary>
        [ProtoMember(10)] public GameOPResultCode result = GameOPResultCode.Success;

        [ProtoMember(20)] public int heroId;

        private HeroRankUpResponse() { }

        public HeroRankUpResponse(GameOPResultCode result, int heroId)
        {
            this.result = result;
            this.heroId = heroId;
        }

        public override byte Code
        {
            get { return 16; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var ret = new HeroRankUpResponse();
            ret.Deserialize(str);
            return ret;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<HeroRankUpResponse>(this);
        }

        public override void Deserialize(string str)
        {
            var tmp = OperationBase.Deserialize<HeroRankUpResponse>(str);

            // A null copy leaves result and heroId unchanged.
            if (tmp == null)
                return;

            result = tmp.result;
            heroId = tmp.heroId;
        }
    }
}
