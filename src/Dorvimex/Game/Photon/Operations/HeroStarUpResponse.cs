/*
 * Carries the reply to a hero star-up as Code 17: a result code under tag 10 and the hero id under
 * tag 20. The public constructor fills both fields for sending. CreateInstanceFromString builds an
 * empty instance and copies the parsed fields in with Deserialize, and Serialize delegates to
 * OperationBase.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class HeroStarUpResponse : ResponseBase
    {
        /// <summary>
        /// Defaults to Success, so an instance whose Deserialize returned early still reads as
        /// successful.
        /// </summary>
        [ProtoMember(10)] public GameOPResultCode result = GameOPResultCode.Success;

        [ProtoMember(20)] public int heroId;

        private HeroStarUpResponse() { }

        public HeroStarUpResponse(GameOPResultCode result, int heroId)
        {
            this.result = result;
            this.heroId = heroId;
        }

        public override byte Code
        {
            get { return 17; }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            var ret = new HeroStarUpResponse();
            ret.Deserialize(str);
            return ret;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<HeroStarUpResponse>(this);
        }

        public override void Deserialize(string str)
        {
            var tmp = OperationBase.Deserialize<HeroStarUpResponse>(str);

            // A null copy leaves both fields as they were, Success and 0 on a fresh instance.
            if (tmp == null)
                return;

            result = tmp.result;
            heroId = tmp.heroId;
        }
    }
}
