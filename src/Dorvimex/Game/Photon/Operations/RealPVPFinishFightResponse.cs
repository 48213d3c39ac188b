/*
 * Holds the reply to a finished PVP fight: a result code, a float newELO and two int gains, one
 * for each side. Code 141 pairs it with RealPVPFinishFightRequest. Nothing here computes one value
 * from the others, so newELO and the gains are only as consistent as the values passed to the
 * constructor.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class RealPVPFinishFightResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode result;

        /// <summary>
        /// A float, unlike the two int gains. A fractional rating therefore survives the round
        /// trip, while the gains carry whole numbers only.
        /// </summary>
        [ProtoMember(20)]
        public float newELO;

        [ProtoMember(30)]
        public int myELOGain;

        [ProtoMember(40)]
        public int enemyELOGain;

        /// <summary>
        /// Used only by CreateInstanceFromString to get a blank instance, whose numeric fields
        /// start at 0.
        /// </summary>
        private RealPVPFinishFightResponse()
        {
        }

        /// <summary>
        /// Stores all four values as given, without checking them against each other.
        /// </summary>
        public RealPVPFinishFightResponse(
            GameOPResultCode result,
            float newELO,
            int myELOGain,
            int enemyELOGain)
        {
            this.result = result;
            this.newELO = newELO;
            this.myELOGain = myELOGain;
            this.enemyELOGain = enemyELOGain;
        }

        public override byte Code
        {
            get
            {
                return 141;
            }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            RealPVPFinishFightResponse finishFightResponse = new RealPVPFinishFightResponse();
            finishFightResponse.Deserialize(str);
            return finishFightResponse;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<RealPVPFinishFightResponse>(this);
        }

        public override void Deserialize(string str)
        {
            // A null decode returns early. A blank instance then reports a default result, newELO
            // = 0 and both gains = 0.
            RealPVPFinishFightResponse finishFightResponse = OperationBase.Deserialize<RealPVPFinishFightResponse>(str);
            if (finishFightResponse == null)
                return;
            result = finishFightResponse.result;
            newELO = finishFightResponse.newELO;
            myELOGain = finishFightResponse.myELOGain;
            enemyELOGain = finishFightResponse.enemyELOGain;
        }
    }
}
