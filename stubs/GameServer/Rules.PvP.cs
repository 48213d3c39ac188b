// Stand-in for the game's server: the arena, summit arena, rankings, raid boss, far quest and guild
// operations. Where the project holds the rule (a GOP class) it runs on the server's copy of the
// player; the other answers are made from the request, the player record and the tables (the
// opponents are the AI player table's rows).
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Game.Factory;

namespace StandInServer
{
    public partial class ServerOperations
    {
        private readonly List<ArenaRecordDBEntity> m_arenaRecords = new List<ArenaRecordDBEntity>();
        private readonly List<RaidBossDBEntity> m_raidBosses = new List<RaidBossDBEntity>();
        /// <summary>The server's guilds and their members (social.json's guilds and guildMembers).</summary>
        private class GuildRecord
        {
            public List<GuildDBEntity> guilds = new List<GuildDBEntity>();
            public List<GuildMemberDBEntity> guildMembers = new List<GuildMemberDBEntity>();
        }
        private GuildRecord m_guildRecord = new GuildRecord();
        private readonly List<SummitArenaRecordDBEntity> m_summitRecords = new List<SummitArenaRecordDBEntity>();

        partial void AddPvPRules()
        {
            string socialFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(m_settings.PlayerFile)), "social.json");
            if (System.IO.File.Exists(socialFile))
            {
                m_guildRecord = Newtonsoft.Json.JsonConvert.DeserializeObject<GuildRecord>(System.IO.File.ReadAllText(socialFile));
            }
            // A new player's first entry starts the arena's record and its defence team, the heroes of most
            // exp as the hall makes the summit's; the client takes both as given.
            On<StartingArenaRequest>(r =>
            {
                GameOPResultCode result = Available(r.levelConstraintName);
                HeroTeamDBEntity team;
                if (result.IsGeneralSuccsess())
                {
                    if (!Player.getHeroTeam(out team, HeroTeamType.ArenaDefense))
                    {
                        Player.setHeroTeam(HeroTeamType.ArenaDefense, HeroesOfMostExp("ArenaDefence", HeroTeamType.ArenaDefense, GameDefinitions.Instance.HEROES_PER_TEAM));
                    }
                    Player.playerDBEntity.arenaExp = 0;
                }
                Player.getHeroTeam(out team, HeroTeamType.ArenaDefense);
                return new StartingArenaResponse(result, Player.playerDBEntity, team ?? new HeroTeamDBEntity());
            });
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
            On<ArenaFinishFightRequest>(r =>
            {
                // A win gains the points the opponent's place gives and lengthens the streak; a
                // new rank gives its entering bonus. The fight is kept as a record of both sides.
                ArenaFightData fight = r.arenaFightData;
                PlayerDBEntity player = Player.playerDBEntity;
                int before = player.arenaExp;
                int level = player.arenaLevelData.level;
                var drops = new List<ItemDBEntity>();
                if (fight.isAttackerWin)
                {
                    player.arenaExp += player.getNextArenaGainPoint(fight.enemyIndex, true);
                    player.arenaWinSTRK += 1;
                    player.arenaAttackWinCount += 1;
                    if (player.arenaLevelData.level > level)
                    {
                        drops.AddRange(player.arenaLevelData.excelEntity.enteringBonus);
                    }
                }
                else
                {
                    player.arenaWinSTRK = 0;
                }
                foreach (ItemDBEntity item in drops)
                {
                    Run(new GainItemGOP(item.itemId, item.quantity));
                }
                var record = new ArenaRecordDBEntity
                {
                    arenaKey = m_arenaRecords.Count + 1,
                    attackerKey = player.playerKey,
                    attackerPartialData = new PlayerPartialData(player),
                    defenderKey = fight.enemyData.playerKey,
                    defenderPartialData = fight.enemyData,
                    winnerIsAttacker = fight.isAttackerWin,
                    attackerBeforeArenaExp = before,
                    attackerAfterArenaExp = player.arenaExp,
                    defenderBeforeArenaExp = fight.enemyData.arenaExp,
                    defenderAfterArenaExp = fight.enemyData.arenaExp,
                    datetime = Player.synchronizedNowTime,
                };
                m_arenaRecords.Add(record);
                return new ArenaFinishFightResponse(GameOPResultCode.Success, player, record, drops);
            });

            // Summit arena: the defence team is the nine heroes of most exp, as the hall makes it.
            On<StartingHyperArenaRequest>(r =>
            {
                HeroTeamDBEntity team;
                if (!Player.getHeroTeam(out team, HeroTeamType.HyperArenaDefense))
                {
                    if (Player.heroDictionary.Count < GameDefinitions.Instance.HEROES_PER_TEAM * 3)
                    {
                        return new StartingHyperArenaResponse(GameOPResultCode.HyperArenaRequestNineHeroes, Player.playerDBEntity, null, null);
                    }
                    team = HeroesOfMostExp("SummitPVPDefence", HeroTeamType.HyperArenaDefense, GameDefinitions.Instance.HEROES_PER_TEAM * 3);
                    Player.setHeroTeam(HeroTeamType.HyperArenaDefense, team);
                }
                Player.playerDBEntity.isHyperArena = true;
                return new StartingHyperArenaResponse(GameOPResultCode.Success, Player.playerDBEntity, team, Talent());
            });
            On<GetHyperArenaOpponentRequest>(r =>
            {
                // The day's talent, as the client grants it (GetHyperArenaOpponent_ClientRequest).
                ItemDBEntity talent = Talent();
                if (Player.synchronizedNowTime - Player.playerDBEntity.hyperArenaRefreshTime > System.TimeSpan.FromDays(1))
                {
                    talent.quantity = DayTalent(Player.playerDBEntity.levelData.level, talent.quantity);
                    Player.playerDBEntity.hyperArenaRefreshTime = Player.synchronizedNowTime;
                }
                List<AIPlayerExcelEntity> rows = DataWithIDManager<AIPlayerExcelEntity, string>.Instance.GetList;
                var opponents = new List<PlayerArenaData>();
                for (int i = 0; i < GameDefinitions.Instance.ARENA_OPPONENT_POWER_BONUS_POINT.Count && i < rows.Count; i++)
                {
                    opponents.Add(SummitOpponent(-(i + 1)));
                }
                return new GetHyperArenaOpponentResponse(Available(r.levelConstraintName), Player.playerDBEntity, opponents, m_summitRecords, talent.quantity);
            });
            On<HyperArenaStartFightRequest>(r => new HyperArenaStartFightResponse(Run(new HyperArenaFightGOP(r.youHeroTeam)), SummitOpponent(r.defenderData.playerKey)));
            // A summit fight's end is kept as a record of both sides, their heroes with the damage each did, its rounds
            // won and lost as the fight gave them;
            // a won match gains the opponent's talent times SUMMIT_PVP_GET, rounded to a whole number as its card shows it
            // (UI_SummitArenaOpponent: the float reward shown with "0").
            On<HyperArenaFinishFightRequest>(r =>
            {
                SummitPVPFightData fight = r.detailFightData;
                float reward = SummitOpponent(fight.enemyData.playerKey).talentQuantity * GameDefinitions.Instance.SUMMIT_PVP_GET;
                int gain = fight.isAttackerWin ? int.Parse(reward.ToString("0")) : 0;
                Run(new GainItemGOP(GameDefinitions.Instance.ITEM_TALENT_ID, gain));
                m_summitRecords.Insert(0, new SummitArenaRecordDBEntity
                {
                    recordKey = m_summitRecords.Count + 1,
                    attackerKey = Player.playerDBEntity.playerKey,
                    attackerPartialData = new PlayerPartialData(Player.playerDBEntity),
                    defenderKey = fight.enemyData.playerKey,
                    defenderPartialData = fight.enemyData,
                    winLoseList = fight.isAttackerSingleFightWin,
                    playerHeroes = fight.playerHeroTeam.getHeroAndDataList(Player).ToDictionary(h => new PartialHeroData(h.item1.heroId, h.item1.exp, h.item1.rank, h.item1.star), h => h.item2),
                    enemyHeroes = fight.enemyData.heroTeam.ToDictionary(h => new PartialHeroData(h.heroId, h.exp, h.rank, h.star), h =>
                    {
                        // A hero of a round not played has no fight data; it keeps an empty one, so the rounds' slices line up.
                        SingleHeroFightData data;
                        return fight.enemyData.teamData.TryGetValue(h.heroId, out data) ? data : new SingleHeroFightData(h.heroId);
                    }),
                    attackerTalentChange = gain,
                    defenderTalentChange = -gain,
                    datetime = Player.synchronizedNowTime,
                });
                return new HyperArenaFinishFightResponse(GameOPResultCode.Success, Talent(), new ItemDBEntity(GameDefinitions.Instance.ITEM_TALENT_ID, gain), new List<ItemDBEntity>());
            });

            // Far quest: a new quest has an enemy and a chest for each wave count of the level
            // table, the chest's items by the project's own draw; a sweep is checked before the
            // quest is started again.
            On<RefreshFarQuestRequest>(r =>
            {
                var sweep = new SweepFarQuestGOP(r.rankId, true);
                GameOPResultCode result = r.IsSweep ? sweep.check(Player) : GameOPResultCode.Success;
                if (result.IsGeneralSuccsess())
                {
                    result = Run(new RefreshFarQuestGOP(r.rankId));
                }
                if (result.IsGeneralSuccsess())
                {
                    Player.playerDBEntity.farQuestRankId = r.rankId;
                    Player.farQuestEnemyTable = new SortedDictionary<int, FarQuestEnemyDBEntity>();
                    Player.farQuestChestTable = new SortedDictionary<int, FarQuestChestDBEntity>();
                    foreach (FarQuestLevelExcelEntity level in FarQuestLevelExcelManager.Instance.GetList)
                    {
                        Player.farQuestEnemyTable[level.waveCount] = new FarQuestEnemyDBEntity
                        {
                            enemyWaveCount = level.waveCount,
                            enemyId = level.possibleStageList[RandomGenerator.Instance.Next(level.possibleStageList.Count)],
                            createTime = Player.synchronizedNowTime,
                        };
                        Player.farQuestChestTable[level.waveCount] = new FarQuestChestDBEntity
                        {
                            playerKey = Player.playerDBEntity.playerKey,
                            waveCount = level.waveCount,
                            rankId = r.rankId,
                            chestItemList = level.getRandomItems(r.rankId),
                        };
                    }
                    if (r.IsSweep)
                    {
                        result = Run(sweep);
                    }
                }
                return new RefreshFarQuestResponse(result, Player.farQuestEnemyTable, Player.farQuestChestTable,
                    Player.playerDBEntity.farQuestRefreshQuota, Player.playerDBEntity.farQuestRankId, r.IsSweep);
            });
            On<StartCheckFarQuestRequest>(r => new StartCheckFarQuestResponse(Run(new StartCheckFarQuestGOP(r.fightData)), r.fightData));
            // A fight's end, as the client applies it (UI_MainUIManager): the team's life and mana stay
            // for the next fight; a won step moves the quest on to its chest (the last one finishes
            // the rank), a lost one keeps the wave reached.
            On<FinishFarQuestRequest>(r =>
            {
                FarQuestFightData fight = r.fightData;
                PlayerDBEntity player = Player.playerDBEntity;
                if (fight.farQuestProgress != player.farQuestProgress)
                {
                    return new FinishFarQuestResponse(GameOPResultCode.FarQuestInfoError, fight);
                }
                foreach (SingleHeroFightData hero in fight.playerHeroTeam.heroList.Values)
                {
                    Player.heroDictionary[hero.heroId].farQuestFightData = hero;
                }
                player.farQuestProgressWave = fight.isWin ? 0 : fight.farQuestStartWave;
                if (fight.isWin)
                {
                    player.farQuestProgress += 1;
                    if (player.farQuestProgress > Player.farQuestEnemyTable.Count && FarQuestRankExcelManager.Instance.GetRankLevelByRankID(player.farQuestRankId) > FarQuestRankExcelManager.Instance.GetRankLevelByRankID(player.farQuestFinishRankId))
                    {
                        player.farQuestFinishRankId = player.farQuestRankId;
                    }
                }
                return new FinishFarQuestResponse(GameOPResultCode.Success, fight);
            });
            On<OpenFarQuestChestRequest>(r =>
            {
                // The chest waiting is the one at the chest progress, once the quest has passed it.
                PlayerDBEntity player = Player.playerDBEntity;
                FarQuestChestDBEntity chest;
                if (r.farQuestChestProgress != player.farQuestChestProgress || player.farQuestProgress <= player.farQuestChestProgress
                    || !Player.farQuestChestTable.TryGetValue(r.farQuestChestProgress, out chest))
                {
                    return new OpenFarQuestChestResponse(GameOPResultCode.FarQuestIsNotReach, player.farQuestChestProgress, new List<ItemDBEntity>());
                }
                foreach (ItemDBEntity item in chest.chestItemList)
                {
                    Run(new GainItemGOP(item));
                }
                player.farQuestChestProgress += 1;
                return new OpenFarQuestChestResponse(GameOPResultCode.Success, player.farQuestChestProgress, chest.chestItemList);
            });

            // Raid boss: each running raid boss event meets the player once, its boss encountered
            // at the first list; a boss out of time escapes.
            On<GetRaidBossListRequest>(r =>
            {
                System.DateTime now = Player.synchronizedNowTime;
                foreach (XOperationBase op in XOperationBaseManager.Instance.GetAllByType(XOpeartionType.RaidBoss, Player.playerDBEntity.serverId))
                {
                    if (op.isEnable && op.workingTimeJudger.isAvalibleInTime(now) && !m_raidBosses.Exists(b => b.xOp_key == op.key))
                    {
                        var boss = new RaidBossDBEntity(op.key, Player.playerDBEntity.playerKey, Player.playerDBEntity.nickname) { bossKey = m_raidBosses.Count + 1 };
                        boss.Encount();
                        m_raidBosses.Add(boss);
                    }
                }
                foreach (RaidBossDBEntity boss in m_raidBosses)
                {
                    if (boss.state == RaidBossDBEntity.RaidBossState.Encounting && boss.IsEscape(now))
                    {
                        boss.Escape();
                    }
                }
                return new GetRaidBossListResponse(GameOPResultCode.Success, m_raidBosses);
            });
            On<GetRaidBossRewardRequest>(r =>
            {
                RaidBossDBEntity boss = m_raidBosses.Find(b => b.bossKey == r.raidBossKey);
                if (boss == null)
                {
                    return new GetRaidBossRewardResponse(GameOPResultCode.RaidBossRecordNotExist, new List<ItemDBEntity>());
                }
                var gop = new GetRaidBossRewardGOP(boss);
                return new GetRaidBossRewardResponse(Run(gop), gop.fullRewardList);
            });
            // A raid boss's fight is its stage entered with the boss's key: the boss goes with the
            // answer, and the fight's end keeps the damage dealt as the attacker's record (the
            // project's factory); a boss whose HP is gone dies, its attackers' rewards waiting.
            Func<RequestBase, ResponseBase> enterStage = m_rules[typeof(EnterCampaignStageRequest)];
            Func<RequestBase, ResponseBase> finishStage = m_rules[typeof(VictoryCampaignStageRequest)];
            On<EnterCampaignStageRequest>(r =>
            {
                if (r.raidBossKey <= 0)
                {
                    return enterStage(r);
                }
                RaidBossDBEntity boss = m_raidBosses.Find(b => b.bossKey == r.raidBossKey);
                GameOPResultCode result = boss == null ? GameOPResultCode.RaidBossNotExist
                    : boss.state == RaidBossDBEntity.RaidBossState.Dead ? GameOPResultCode.RaidBossDead
                    : boss.state != RaidBossDBEntity.RaidBossState.Encounting || boss.IsEscape(Player.synchronizedNowTime) ? GameOPResultCode.RaidBossEscape
                    : Run(new EnterCampaignStageGOP(r.id, r.heroTeam, false, false, r.isCoop, r.isHostClient));
                return new EnterCampaignStageResponse(result, r.id, new List<ItemDBEntity>(), 0, Player.playerDBEntity.currentEnergy, Player.playerDBEntity.energyTime, null, boss);
            });
            On<VictoryCampaignStageRequest>(r =>
            {
                if (r.raidBossKey <= 0)
                {
                    return finishStage(r);
                }
                RaidBossDBEntity boss = m_raidBosses.Find(b => b.bossKey == r.raidBossKey);
                if (boss == null)
                {
                    return new VictoryCampaignStageResponse(GameOPResultCode.RaidBossNotExist, r.id, new List<ItemDBEntity>(), new List<MerchantDBEntity>(),
                        Player.playerDBEntity.currentEnergy, Player.playerDBEntity.energyTime);
                }
                RaidBossRecordDBEntity record = DataFactoryBase.Instance.createRaidBossRecordData(Player, boss.bossKey, r.raidBossDamage, r.heroTeam);
                record.recordKey = m_raidBosses.Sum(b => b.recordList.Count) + 1;
                boss.recordList.Add(record);
                boss.damage = System.Math.Min(boss.maxHp, boss.damage + r.raidBossDamage);
                if (boss.isDead)
                {
                    boss.Dead();
                    boss.recordList.ForEach(each => each.isAbleToGetReward = true);
                }
                return new VictoryCampaignStageResponse(GameOPResultCode.Success, r.id, new List<ItemDBEntity>(), new List<MerchantDBEntity>(),
                    Player.playerDBEntity.currentEnergy, Player.playerDBEntity.energyTime, boss);
            });

            // Guilds: the server's guilds, those its players created among them.
            On<CreateGuildRequest>(r =>
            {
                if (string.IsNullOrEmpty(r.guildName))
                {
                    return new CreateGuildResponse(GameOPResultCode.InvalidInput, new GuildContainer());
                }
                if (Player.guildContainer.getGuildKey() > 0)
                {
                    return new CreateGuildResponse(GameOPResultCode.NotAllowThisActionByGuildPosition, new GuildContainer());
                }
                var guild = new GuildDBEntity
                {
                    guildKey = m_guildRecord.guilds.Count + 1,
                    serverId = Player.playerDBEntity.serverId,
                    guildName = r.guildName,
                    guildPicFrontName = r.guildPicFrontName,
                    guildJoinType = r.guildJoinType,
                    minimumLevel = r.minimumLevel,
                    guildLevel = 1,
                };
                m_guildRecord.guilds.Add(guild);
                return new CreateGuildResponse(GameOPResultCode.Success, JoinGuild(guild, GuildPositionType.Master));
            });
            On<RequestForJoinGuildRequest>(r =>
            {
                GuildDBEntity guild = m_guildRecord.guilds.Find(g => g.guildKey == r.targetGuildKey);
                GameOPResultCode result = GameOPResultCode.Success;
                if (guild == null)
                {
                    result = GameOPResultCode.GuildNotFound;
                }
                else if (Player.guildContainer.getGuildKey() > 0)
                {
                    result = GameOPResultCode.NotAllowThisActionByGuildPosition;
                }
                else if (guild.guildJoinType == GuildJoinType.NotAllowAnyone)
                {
                    result = GameOPResultCode.ThisGuildIsNotAllowToJoin;
                }
                else if (Player.playerDBEntity.levelData.level < guild.minimumLevel)
                {
                    result = GameOPResultCode.LevelIsNotEnoughToJoinGuild;
                }
                if (!result.IsGeneralSuccsess())
                {
                    return new RequestForJoinGuildResponse(result, new GuildContainer());
                }
                bool await = guild.guildJoinType == GuildJoinType.AgreementRequire;
                return new RequestForJoinGuildResponse(await ? GameOPResultCode.SuccessButAwaitForJoinGuild : GameOPResultCode.Success,
                    JoinGuild(guild, await ? GuildPositionType.AwaitForJoin : GuildPositionType.Member));
            });

            // Rankings: the player among the AI players, by the board's value; the player's place 0 when off the board.
            On<GetLeaderBoardRequest>(r =>
            {
                List<PlayerDBEntity> players = DataWithIDManager<AIPlayerExcelEntity, string>.Instance.GetList
                    .Select((row, i) => Opponent(row, -(i + 1), row.heroTeam, row.heroLevel, row.heroStar, row.heroRank).oriPlayerData).ToList();
                players.Add(Player.playerDBEntity);
                // A board ranks only the players it has a value for (realtime PvP's, those at its top rank).
                players = players.Where(p => p.getRankingValue(r.leaderBoardType) != int.MinValue).OrderByDescending(p => p.getRankingValue(r.leaderBoardType)).ToList();
                var board = new List<DorvimexTuple<int, PlayerDBEntity>>();
                for (int rank = System.Math.Max(r.from, 1); rank <= r.to && rank <= players.Count; rank++)
                {
                    board.Add(new DorvimexTuple<int, PlayerDBEntity>(rank, players[rank - 1]));
                }
                var own = new DorvimexTuple<int, PlayerDBEntity>(players.IndexOf(Player.playerDBEntity) + 1, Player.playerDBEntity);
                return new GetLeaderBoardResponse(GameOPResultCode.Success, r.leaderBoardType, board, own, r.excelId, new Dictionary<int, DorvimexTuple<int, string>>());
            });
        }

        /// <summary>The AI player of the key (-1 the table's first row) with its summit team; its talent its level's first day's.</summary>
        private PlayerArenaData SummitOpponent(int key)
        {
            AIPlayerExcelEntity row = DataWithIDManager<AIPlayerExcelEntity, string>.Instance.GetList[-key - 1];
            PlayerArenaData opponent = Opponent(row, key, row.summitHeroTeam, row.summitHeroLevel, row.summitHeroStar, row.summitHeroRank);
            opponent.talentQuantity = DayTalent(row.level, 0);
            return opponent;
        }

        /// <summary>The talent held after a day's grant, the client's rule (GetHyperArenaOpponent_ClientRequest): the level times 10 more, at most the level times 100.</summary>
        private static int DayTalent(int level, int held)
        {
            return System.Math.Min(held + level * 10, level * 100);
        }

        /// <summary>A defence team of the player's heroes of most exp.</summary>
        private HeroTeamDBEntity HeroesOfMostExp(string name, HeroTeamType type, int count)
        {
            var team = new HeroTeamDBEntity { heroTeamName = name, heroTeamType = type };
            foreach (HeroDBEntity hero in Player.heroDictionary.Values.OrderByDescending(h => h.exp).Take(count))
            {
                team.heroList.Add(hero.heroId, new SingleHeroFightData(hero.heroId, 100, 0));
            }
            return team;
        }

        /// <summary>The player's talent, an empty entry when there is none yet.</summary>
        private ItemDBEntity Talent()
        {
            int id = GameDefinitions.Instance.ITEM_TALENT_ID;
            if (!Player.itemDictionary.ContainsKey(id))
            {
                Player.itemDictionary.Add(id, new ItemDBEntity(id, 0, 0f));
            }
            return Player.itemDictionary[id];
        }

        /// <summary>The player in the guild at the position; the guild's data as the player sees it, its members the server's.</summary>
        private GuildContainer JoinGuild(GuildDBEntity guild, GuildPositionType position)
        {
            var self = new GuildMemberDBEntity { playerKey = Player.playerDBEntity.playerKey, guildKey = guild.guildKey, guildPosition = position };
            m_guildRecord.guildMembers.Add(self);
            if (position >= GuildPositionType.Member)
            {
                guild.currentMembers += 1;
            }
            var members = new List<PlayerPartialData>();
            PlayerDBEntity master = null;
            foreach (GuildMemberDBEntity each in m_guildRecord.guildMembers.Where(m => m.guildKey == guild.guildKey && m.guildPosition >= GuildPositionType.Member))
            {
                PlayerDBEntity player = each == self ? Player.playerDBEntity : Social.players.First(p => p.playerKey == each.playerKey);
                master = each.guildPosition == GuildPositionType.Master ? player : master;
                var member = new PlayerPartialData(player);
                member.fillData(guild);
                member.fillData(each);
                members.Add(member);
            }
            Player.guildContainer = new GuildContainer
            {
                dataTypeSet = new HashSet<GuildDataType> { GuildDataType.selfData, GuildDataType.guildData, GuildDataType.guildMaster, GuildDataType.guildMemberList },
                selfData = self,
                guildData = guild,
                guildMaster = master,
                guildMemberList = members,
            };
            return Player.guildContainer;
        }

        private GameOPResultCode Available(string subSystem)
        {
            return Player.isSubSystemAvalible(subSystem) ? GameOPResultCode.Success : GameOPResultCode.PlayerLevelIsNotEnough;
        }

        /// <summary>An AI player of the table as an arena opponent, its team the row's heroes (their fight powers its own).</summary>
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
            // The leaderboards' fight powers, as the project's rule adds each hero's.
            var data = new PlayerData { playerDBEntity = player };
            foreach (HeroDBEntity hero in heroes)
            {
                data.heroDictionary[hero.heroId] = hero;
                new UpdateTotalAndMaxFightPowerGOP(hero, 0, hero.getFightPower(data)).execute(data);
            }
            return new PlayerArenaData(player, team, heroes) { rankPosition = -1 };
        }
    }
}
