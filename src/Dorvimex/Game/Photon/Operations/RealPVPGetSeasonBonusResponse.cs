/*
 * Holds the reply to a season-bonus request: a result code, the previous season's real-time PVP
 * level and a list of ItemDBEntity bonus items. Code 148 pairs it with
 * RealPVPGetSeasonBonusRequest. CreateInstanceFromString makes a blank instance and Deserialize
 * copies the decoded fields into it. A blank instance starts with lastSeasonRealPVPLevel at -2
 * rather than 0.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class RealPVPGetSeasonBonusResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode result;

        /// <summary>
        /// The initializer and DefaultValue both use -2, so protobuf-net treats -2 as the default.
        /// It can leave that value out of the encoding, and a reader that finds tag 20 missing
        /// still has -2 from its initializer. If one of the two -2 values is changed without the
        /// other, the value read back can differ from the value sent.
        /// </summary>
        [ProtoMember(20), DefaultValue(-2)]
        public int lastSeasonRealPVPLevel = -2;

        /// <summary>
        /// Starts empty, but the public constructor replaces it with the caller's list, which may
        /// be null.
        /// </summary>
        [ProtoMember(30)]
        public List<ItemDBEntity> seasonBonus = new List<ItemDBEntity>();

        private RealPVPGetSeasonBonusResponse()
        {
        }

        public RealPVPGetSeasonBonusResponse(
            GameOPResultCode result,
            int lastSeasonRealPVPLevel,
            List<ItemDBEntity> seasonBonus)
        {
            this.result = result;
            this.lastSeasonRealPVPLevel = lastSeasonRealPVPLevel;
            this.seasonBonus = seasonBonus;
        }

        public override byte Code
        {
            get
            {
                return 148;
            }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            RealPVPGetSeasonBonusResponse bonusResponse = new RealPVPGetSeasonBonusResponse();
            bonusResponse.Deserialize(str);
            return bonusResponse;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<RealPVPGetSeasonBonusResponse>(this);
        }

        public override void Deserialize(string str)
        {
            // A null decode returns early. A blank instance then keeps its default result,
            // lastSeasonRealPVPLevel = -2 and an empty seasonBonus.
            var bonusResponse = OperationBase.Deserialize<RealPVPGetSeasonBonusResponse>(str);
            if (bonusResponse == null)
                return;
            result = bonusResponse.result;
            lastSeasonRealPVPLevel = bonusResponse.lastSeasonRealPVPLevel;
            // Takes over the decoded list object rather than copying its items.
            seasonBonus = bonusResponse.seasonBonus;
        }
    }
}
