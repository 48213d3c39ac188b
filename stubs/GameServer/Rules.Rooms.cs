// Stand-in for the game's server: the realtime PvP operations, which the project holds no rule for.
// Their answers are made from the request, the server's player record and the rank table, as the
// client reads them (UI_RealPvPPanel, UI_RealPVPSeasonUpdatePopup, UI_RealPVPResultWinPopup, the record pop-ups).
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

namespace StandInServer
{
    public partial class ServerOperations
    {
        /// <summary>The player's realtime PvP fights, the newest first.</summary>
        private readonly List<RealPVPRecordDBEntity> m_realPVPRecords = new List<RealPVPRecordDBEntity>();

        partial void AddRoomRules()
        {
            // A last season's level of -2 means no season bonus waits (the client writes -2 once it
            // has one); otherwise the bonus of that level's rank row is given and the season's
            // record is reset as the client resets its copy.
            On<RealPVPGetSeasonBonusRequest>(r =>
            {
                PlayerDBEntity player = Player.playerDBEntity;
                int lastLevel = player.lastSeasonRealPVPLevel;
                if (lastLevel == -2)
                {
                    return new RealPVPGetSeasonBonusResponse(GameOPResultCode.SuccessButNoOldData, lastLevel, new List<ItemDBEntity>());
                }
                RealPVPRankExcelEntity row = RealPVPRankExcelManager.Instance.getRealPVPRankExcelEntity(lastLevel);
                List<ItemDBEntity> bonus = row == null ? new List<ItemDBEntity>() : row.seasonBonus;
                foreach (ItemDBEntity item in bonus)
                {
                    Run(new GainItemGOP(item.itemId, item.quantity));
                }
                RealPVPRankLevelData reset = RealPVPRankExcelManager.Instance.getResetSessionRealPVPRankLevelData(lastLevel);
                player.lastSeasonRealPVPLevel = -2;
                player.realPVPLevel = reset.level;
                player.realPVPExp = reset.currentExp;
                player.realPVPFightCount = 0;
                player.realPVPWinCount = 0;
                player.realPVPWinSTRK = 0;
                player.realPVPHighestLevel = -1;
                return new RealPVPGetSeasonBonusResponse(GameOPResultCode.Success, lastLevel, bonus);
            });
            // A player's first entry starts its record at the lowest rank, with the arena's defense team
            // as its realtime PvP team (when it has one); the client takes both as given.
            On<StartingRealPVPRequest>(r =>
            {
                PlayerDBEntity player = Player.playerDBEntity;
                HeroTeamDBEntity team;
                if (player.realPVPExp < 0)
                {
                    player.realPVPLevel = 0;
                    player.realPVPExp = RealPVPRankExcelManager.Instance.GetList[0].exp;
                    if (Player.getHeroTeam(out team, HeroTeamType.ArenaDefense))
                    {
                        Player.setHeroTeam(HeroTeamType.RealPVP, team, 0);
                    }
                }
                Player.getHeroTeam(out team, HeroTeamType.RealPVP);
                return new StartingRealPVPResponse(GameOPResultCode.Success, player, team ?? new HeroTeamDBEntity());
            });
            // A fight needs another player as the defender; the answer carries the player's rating.
            On<RealPVPStartFightRequest>(r =>
            {
                PlayerDBEntity player = Player.playerDBEntity;
                GameOPResultCode result = r.defenderPlayerKey == player.playerKey ? GameOPResultCode.DefenderIsNotExist : GameOPResultCode.Success;
                return new RealPVPStartFightResponse(result, player.realPVPELO);
            });
            // A fight's end moves the player's rank as the client's fight moves its copy (BattleContorller):
            // more kills than the opponent is a win, fewer a loss. The project holds no rating rule: each
            // side's rating moves by the stars its rank row gives or takes for the result (updateExp).
            On<RealPVPFinishFightRequest>(r =>
            {
                PlayerDBEntity player = Player.playerDBEntity;
                ArenaFightData fight = r.realPVPFightData;
                PlayerArenaData enemy = fight.enemyData;
                int result = fight.myKillCount.CompareTo(fight.enemyKillCount);
                int myGain = 0, enemyGain = 0;
                // The fight is kept as the player's record with both sides' ranks before it, as the client's fight makes it.
                var record = new RealPVPRecordDBEntity(Player, fight, Player.synchronizedNowTime) { recordKey = m_realPVPRecords.Count + 1 };
                record.setRankData(player.realPVPLevel, player.realPVPExp, player.realPVPWinSTRK, enemy.realPVPLevel, enemy.realPVPExp, enemy.realPVPWinSTRK);
                m_realPVPRecords.Insert(0, record);
                if (result != 0)
                {
                    RealPVPRankLevelData rank = RealPVPRankExcelManager.Instance.updateExp(result > 0, player.realPVPLevel, player.realPVPExp, player.realPVPWinSTRK);
                    myGain = rank.currentExp - player.realPVPExp;
                    enemyGain = RealPVPRankExcelManager.Instance.updateExp(result < 0, enemy.realPVPLevel, enemy.realPVPExp, enemy.realPVPWinSTRK).currentExp - enemy.realPVPExp;
                    player.realPVPExp = rank.currentExp;
                    player.realPVPLevel = rank.level;
                    player.realPVPWinCount += result > 0 ? 1 : 0;
                    player.realPVPWinSTRK = result > 0 ? player.realPVPWinSTRK + 1 : 0;
                }
                player.realPVPHighestLevel = System.Math.Max(player.realPVPHighestLevel, player.realPVPLevel);
                player.realPVPKillCount += fight.myKillCount;
                player.realPVPFightCount += 1;
                player.realPVPELO += myGain;
                return new RealPVPFinishFightResponse(GameOPResultCode.Success, player.realPVPELO, myGain, enemyGain);
            });
            // The player's records, the newest first, as many as the client asks for.
            On<GetRealPVPRecordRequest>(r => new GetRealPVPRecordResponse(GameOPResultCode.Success, m_realPVPRecords.Take(r.limitCount).ToList()));
        }
    }
}
