// Stand-in for the game's server: the arena, summit arena, rankings, raid boss, far quest and guild
// operations. Where the project holds the rule (a GOP class) it runs on the server's copy of the
// player; the other answers are made from the request, the player record and the tables (the
// opponents are the AI player table's rows).
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace StandInServer
{
    public partial class ServerOperations
    {
        private readonly List<ArenaRecordDBEntity> m_arenaRecords = new List<ArenaRecordDBEntity>();

        partial void AddPvPRules()
        {
            On<CheckPVPIsAvalibleRequest>(r => new CheckPVPIsAvalibleResponse(Available(r.levelConstraintName),
                Player.playerDBEntity.arenaExp, Player.playerDBEntity.arenaOppKeyListString ?? string.Empty, Player.playerDBEntity.arenaWinSTRK));
            On<GetArenaOpponentRequest>(r =>
            {
                // The AI players in sets of as many opponents as the arena has bonus points; a
                // refresh begins with the set after the last one given.
                int perSet = GameDefinitions.Instance.ARENA_OPPONENT_POWER_BONUS_POINT.Count;
                List<AIPlayerExcelEntity> rows = DataWithIDManager<AIPlayerExcelEntity, string>.Instance.GetList;
                int first = r.isRefresh ? Player.playerDBEntity.arenaOppKeyList.Sum(set => set.Count) % rows.Count : 0;
                var sets = new List<ListOfPlayerArenaData>();
                var keys = new List<List<int>>();
                for (int start = 0; start + perSet <= rows.Count; start += perSet)
                {
                    var set = new ListOfPlayerArenaData();
                    for (int i = 0; i < perSet; i++)
                    {
                        int index = (first + start + i) % rows.Count;
                        AIPlayerExcelEntity row = rows[index];
                        set.list.Add(Opponent(row, -(index + 1), row.heroTeam, row.heroLevel, row.heroStar, row.heroRank));
                    }
                    sets.Add(set);
                    keys.Add(set.list.Select(o => o.playerKey).ToList());
                }
                Player.playerDBEntity.arenaOppKeyList = keys;
                return new GetArenaOpponentResponse(Available(r.levelConstraintName), Player.playerDBEntity, sets, m_arenaRecords);
            });
            On<ArenaBuyQuotaRequest>(r => new ArenaBuyQuotaResponse(Run(new ArenaBuyQuotaGOP()),
                new ItemDBEntity(GameDefinitions.Instance.ARENA_BUY_QUOTA_ITEM_ID, Player.playerDBEntity.getNextBuyArenaQuotaPrice())));
            On<ArenaRelaseCooldownRequest>(r => new ArenaRelaseCooldownResponse(Run(new ArenaRelaseCooldownGOP()), GameDefinitions.Instance.ARENA_OPPONENT_REFRESH_PRICE));
            On<ArenaStartFightRequest>(r => new ArenaStartFightResponse(Run(new ArenaFightGOP(r.youHeroTeam)), r.defenderData));
        }

        private GameOPResultCode Available(string subSystem)
        {
            return Player.isSubSystemAvalible(subSystem) ? GameOPResultCode.Success : GameOPResultCode.PlayerLevelIsNotEnough;
        }

        /// <summary>An AI player of the table as an arena opponent, its team the row's heroes.</summary>
        private PlayerArenaData Opponent(AIPlayerExcelEntity row, int key, List<int> heroIds, int heroLevel, int star, int rank)
        {
            var player = new PlayerDBEntity
            {
                playerKey = key,
                serverId = Player.playerDBEntity.serverId,
                nickname = row.playerNickName,
                picName = row.playerPicName,
                exp = PlayerLevelExcelManager.Instance.GetDataByID(row.level).totalExp,
                arenaExp = row.arenaExp,
                arenaELO = row.arenaELO,
            };
            var team = new HeroTeamDBEntity { heroTeamType = HeroTeamType.ArenaDefense };
            var heroes = new List<HeroDBEntity>();
            foreach (int heroId in heroIds)
            {
                var hero = new HeroDBEntity
                {
                    playerKey = key,
                    heroId = heroId,
                    exp = HeroLevelExcelManager.Instance.GetDataByID(heroLevel).totalExp,
                    star = star,
                    rank = rank,
                };
                heroes.Add(hero);
                team.heroList[heroId] = new SingleHeroFightData(heroId, 100f, 0f);
            }
            return new PlayerArenaData(player, team, heroes) { rankPosition = -1 };
        }
    }
}
