/*
 * Extends the player profile with a hero team and per-hero fight data for the summit arena. The
 * constructor copies the base profile and then takes the given hero list as the team by reference,
 * not as a copy. Neither constructor puts anything into teamData, so it starts empty.
 */
using System.Collections.Generic;
using ProtoBuf;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class PlayerSummitArenaData : PlayerPartialData
    {
        [ProtoMember(100)]
        public List<HeroDBEntity> heroTeam = new List<HeroDBEntity>();
        [ProtoMember(200)]
        public Dictionary<int, SingleHeroFightData> teamData = new Dictionary<int, SingleHeroFightData>();

        public PlayerSummitArenaData() { }
        public PlayerSummitArenaData(PlayerDBEntity fullData, HeroTeamDBEntity defendTeamData, List<HeroDBEntity> arenaDefendTeam)
            : base(fullData)
        {
            heroTeam = arenaDefendTeam;
        }
    }
}
