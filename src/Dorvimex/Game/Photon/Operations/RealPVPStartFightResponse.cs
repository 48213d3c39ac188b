/*
 * Holds the reply to a real-time PVP start-fight request: a result code and a float urELO. Code
 * 140 pairs it with RealPVPStartFightRequest. It uses the same string round trip as the other
 * responses: CreateInstanceFromString makes a blank instance, and Deserialize copies the decoded
 * values into it.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class RealPVPStartFightResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode result;
        /// <summary>
        /// A float at tag 20, so a fractional rating is kept exactly as sent.
        /// </summary>
        [ProtoMember(20)]
        public float urELO;

        /// <summary>
        /// Used by CreateInstanceFromString. A blank instance has urELO = 0 until Deserialize fills
        /// it.
        /// </summary>
        private RealPVPStartFightResponse()
        {
        }

        public RealPVPStartFightResponse(
            GameOPResultCode result,
            float urELO)
        {
            this.result = result;
            this.urELO = urELO;
        }

        public override byte Code
        {
            get
            {
                return 140;
            }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            RealPVPStartFightResponse startFightResponse = new RealPVPStartFightResponse();
            startFightResponse.Deserialize(str);
            return startFightResponse;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<RealPVPStartFightResponse>(this);
        }

        public override void Deserialize(string str)
        {
            // A null decode result returns early and leaves result and urELO unchanged.
            RealPVPStartFightResponse startFightResponse = OperationBase.Deserialize<RealPVPStartFightResponse>(str);
            if (startFightResponse == null)
                return;
            result = startFightResponse.result;
            urELO = startFightResponse.urELO;
        }
    }
}
