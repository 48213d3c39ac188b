/*
 * Holds the reply to the request that opens real-time PVP: a result code, a PlayerDBEntity and a
 * HeroTeamDBEntity stored as arenaDefendTeam. Code 139 pairs it with StartingRealPVPRequest. It
 * uses the same string round trip as the other responses, with a private constructor for blank
 * instances and a Deserialize that copies fields from a separately decoded object.
 */
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Photon.Operations
{
    [ProtoContract]
    public class StartingRealPVPResponse : ResponseBase
    {
        [ProtoMember(10)]
        public GameOPResultCode result;

        /// <summary>
        /// Starts as a new object, so a blank instance never has a null player. The public
        /// constructor replaces it with the caller's object, which may be null.
        /// </summary>
        [ProtoMember(20)]
        public PlayerDBEntity playerDBEntity = new PlayerDBEntity();

        /// <summary>
        /// Starts as a new object, as playerDBEntity does, and the public constructor overwrites it
        /// with the caller's team, which may be null.
        /// </summary>
        [ProtoMember(30)]
        public HeroTeamDBEntity arenaDefendTeam = new HeroTeamDBEntity();

        private StartingRealPVPResponse()
        {
        }

        /// <summary>
        /// Stores both entities by reference. Later changes the caller makes to them are serialized
        /// with this response.
        /// </summary>
        public StartingRealPVPResponse(
            GameOPResultCode result,
            PlayerDBEntity playerDBEntity,
            HeroTeamDBEntity arenaDefendTeam)
        {
            this.result = result;
            this.playerDBEntity = playerDBEntity;
            this.arenaDefendTeam = arenaDefendTeam;
        }

        public override byte Code
        {
            get
            {
                return 139;
            }
        }

        public override ResponseBase CreateInstanceFromString(string str)
        {
            StartingRealPVPResponse startingRealPVPResponse = new StartingRealPVPResponse();
            startingRealPVPResponse.Deserialize(str);
            return startingRealPVPResponse;
        }

        public override string Serialize()
        {
            return OperationBase.Serialize<StartingRealPVPResponse>(this);
        }

        public override void Deserialize(string str)
        {
            // A null decode returns early and leaves both default entities in place on a blank
            // instance.
            StartingRealPVPResponse pvpResponse = OperationBase.Deserialize<StartingRealPVPResponse>(str);
            if (pvpResponse == null)
                return;
            result = pvpResponse.result;
            playerDBEntity = pvpResponse.playerDBEntity;
            // Adopts the decoded team object itself rather than copying its contents.
            arenaDefendTeam = pvpResponse.arenaDefendTeam;
        }
    }
}
