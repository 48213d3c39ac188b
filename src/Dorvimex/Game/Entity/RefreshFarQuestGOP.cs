/*
 * Starts a fresh far-quest run for the player. It runs only while result is Fail, and otherwise
 * returns the stored result. It needs the CampaignNormal subsystem, at least one refresh, and a
 * rank that exists and whose unlock stage, if any, is cleared. It then spends one refresh and
 * resets progress to stage 1, chest 1, wave 0. It turns the quest on, gives every hero full life
 * and no mana, and runs a tutorial-flag check.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.IngameData;

namespace Dorvimex.Game.Entity
{
    public class RefreshFarQuestGOP : GameOPBase
    {
        /// <summary>
        /// far quest rank id
        /// </summary>
        string m_sRankId;
        /// <summary>
        /// Only the rank id is stored. The rank row is looked up again on each check.
        /// </summary>
        public RefreshFarQuestGOP(string id)
        {
            m_sRankId = id;
        }

        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.CampaignNormal.ToString();
            }
        }

        /// <summary>
        /// Returns SystemError both for an unknown rank and for an uncleared unlock stage. A rank
        /// with no unlock stage always passes.
        /// </summary>
        public GameOPResultCode check(PlayerData playerData)
        {
            var rankData = FarQuestRankExcelManager.Instance.GetDataByID(m_sRankId);
            if (rankData == null)
            {
                return GameOPResultCode.SystemError;
            }

            if (rankData.unlockStage == null)
            {
                return GameOPResultCode.Success;
            }

            // Only the cleared state counts. Any other progress state blocks the refresh.
            bool bIsUnlock = playerData.checkStageProgress(rankData.unlockStage) == StageProgressState.cleared;
            if (bIsUnlock)
            {
                return GameOPResultCode.Success;
            }
            else
            {
                return GameOPResultCode.SystemError;
            }
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (GameOPResultCode.Fail == result)
            {
                if (!playerData.isSubSystemAvalible(levelConstriantName))
                    return result = GameOPResultCode.SubSystemUnavalible;

                // The quota is checked before the rank, so a player with no refreshes gets the
                // quota code even for a bad rank id.
                if (playerData.playerDBEntity.farQuestRefreshQuota <= 0)
                    return result = GameOPResultCode.FarQuestRefreshQuotaNotEnough;

                var code = check(playerData);
                if (!code.IsGeneralSuccsess())
                {
                    return result = code;
                }

                //扣刷新次数
                playerData.playerDBEntity.farQuestRefreshQuota -= 1;

                //设置进度数据
                playerData.playerDBEntity.farQuestProgress = 1;
                // Progress and chest progress both restart at 1, so the two agree at the start of
                // a run.
                playerData.playerDBEntity.farQuestChestProgress = 1;
                playerData.playerDBEntity.farQuestProgressWave = 0;
                playerData.playerDBEntity.isFarQuestEnable = true;
                float FarQuestLifeAveragy = 0;
                foreach (HeroDBEntity hero in playerData.heroDictionary.Values)
                {
                    // The reset applies to every hero the player owns, not only to team members.
                    hero.farQuestLifePercentage = 100; //new FareQuest will reset all hero stat, hero HP and MP should be 100% and 0% 
                    hero.farQuestManaPercentage = 0;
                    FarQuestLifeAveragy++;
                }

                #region 老新手任务检查
                // The tutorial check's result is ignored. It cannot change this op's result.
                var _setFlaggGOP = new CheckTutorialWhenSetPlayerFlag_GOP("TUTORIAL_FUNC_FARQ");
                _setFlaggGOP.execute(playerData);
                #endregion
                return result = GameOPResultCode.Success;
            }

            return result;
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return result = GameOPResultCode.Fail;
        }
    }
}
