/*
 * Carries the reply to a hero summon as Code 18: a result code under tag 10 and the hero id under
 * tag 20. The public constructor sets both fields. CreateInstanceFromString makes an empty
 * instance with the private constructor and runs Deserialize to copy both fields from the parsed
 * copy, while Serialize passes the object to OperationBase.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;


namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class SummonHeroResponse : ResponseBase
    {
        /// <summary>
        /// Defaults to Success, so a reply left untouched by Deserialize reports success for hero
        /// 0.
        /// </summary>
        [ProtoMember(10)] public GameOPResultCode result = GameOPResultCode.Success;

        [ProtoMember(20)] public int heroId;

        private SummonHeroResponse() { }

        public SummonHeroResponse(GameOPResultCode result, int heroId)
        {
            this.result = result;
            this.heroId = heroId;
        }

        public override byte Code
        {
            get { return 18; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var ret = new SummonHeroResponse();
            ret.Deserialize(str);
            return ret;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<SummonHeroResponse>(this);
        }

        public override void Deserialize(string str)
        {
            var tmp = OperationBase.Deserialize<SummonHeroResponse>(str);

            // A null copy returns early without assigning result or heroId.
            if (tmp == null)
                return;

            result = tmp.result;
            heroId = tmp.heroId;
        }
    }
}
