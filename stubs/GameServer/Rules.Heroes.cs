// Stand-in for the game's server: the heroes' operations (star, rank, leader, team, decoration,
// enchant, sigils). Where the project holds the rule (a GOP class) it runs on the server's copy of
// the player; set leader, set team and generate sigil have none, and are answered from the request,
// the player record and the tables.
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace StandInServer
{
    public partial class ServerOperations
    {
        partial void AddHeroRules()
        {
            On<HeroStarUpRequest>(r => new HeroStarUpResponse(Run(new HeroStarUpGOP(r.heroId)), r.heroId));
            On<HeroRankUpRequest>(r => new HeroRankUpResponse(Run(new HeroRankUpGOP(r.heroId)), r.heroId));
            On<ChangeDecorationRequest>(r =>
            {
                Player.tryToConstructDecorationTable();
                var results = new Dictionary<int, GameOPResultCode>();
                foreach (KeyValuePair<DecorationType, int> change in r.changeTable)
                {
                    results[change.Value] = Run(new ChangeDecorationGOP(change.Key, change.Value));
                }
                return new ChangeDecorationResponse(results);
            });
            On<SetLeaderRequest>(r =>
            {
                if (!Player.heroDictionary.ContainsKey(r.heroId))
                {
                    return new SetLeaderResponse(GameOPResultCode.HeroNotFound);
                }
                Player.playerDBEntity.LeaderHeroId = r.heroId;
                return new SetLeaderResponse(GameOPResultCode.Success);
            });
            On<SetHeroTeamRequest>(r =>
            {
                foreach (int heroId in r.heroTeam.heroList.Keys)
                {
                    if (!Player.heroDictionary.ContainsKey(heroId))
                    {
                        return new SetHeroTeamResponse(GameOPResultCode.HeroNotFound, r.heroTeam);
                    }
                }
                Player.setHeroTeam(r.heroTeam.heroTeamType, r.heroTeam, r.heroTeam.heroTeamIndex);
                return new SetHeroTeamResponse(GameOPResultCode.Success, r.heroTeam);
            });
        }
    }
}
