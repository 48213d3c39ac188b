/*
 * Checks, without changing anything, that a far-quest fight can start with the given fight data.
 * It runs only while result is Fail, and otherwise returns the stored result. The team must have
 * no dead heroes and exactly the team size of living heroes. The quest must be enabled. The
 * fight's progress must equal both the stored stage progress and chest progress, and that stage
 * must have an enemy entry.
 */
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    public class StartCheckFarQuestGOP : GameOPBase
    {
        private FarQuestFightData fightData;

        public StartCheckFarQuestGOP(FarQuestFightData fightData)
        {
            this.fightData = fightData;
        }

        public override string levelConstriantName
        {
            get { return SubSystemType.CampaignNormal.ToString(); }
        }

        public override GameOPResultCode execute(PlayerData playerData)
        {
            if (GameOPResultCode.Fail == result)
            {
                if (!playerData.isSubSystemAvalible(levelConstriantName))
                    return result = GameOPResultCode.SubSystemUnavalible;

                // Dead heroes are checked before the count, so a team with a dead hero always gets
                // FightTeamHasHeroDead.
                if (fightData.playerHeroTeam.deadCount() > 0)
                {
                    return result = GameOPResultCode.FightTeamHasHeroDead;
                }

                // The living count must equal HEROES_PER_TEAM exactly. Fewer or more are both
                // rejected.
                if (fightData.playerHeroTeam.aliveCount() != GameDefinitions.Instance.HEROES_PER_TEAM)
                {
                    return result = GameOPResultCode.FarQuestFightHeroNumLessThanSix;
                }

                if (!playerData.playerDBEntity.isFarQuestEnable)
                {
                    return result = GameOPResultCode.FarQuestDisable;
                }

                // Together with the next check this requires exact equality, with separate codes
                // for behind and ahead.
                if (fightData.farQuestProgress < playerData.playerDBEntity.farQuestProgress)
                {
                    return result = GameOPResultCode.FarQuestProgressErrorLess;
                }

                if (fightData.farQuestProgress > playerData.playerDBEntity.farQuestProgress)
                {
                    return result = GameOPResultCode.FarQuestProgressErrorLarger;
                }

                // Chest progress must match the fight's stage as well.
                if (fightData.farQuestProgress != (playerData.playerDBEntity.farQuestChestProgress))
                {
                    return result = GameOPResultCode.FarQuestChestProgressErrorLarger;
                }

                // The enemy table is keyed by stage progress.
                if (!playerData.farQuestEnemyTable.ContainsKey(fightData.farQuestProgress))
                {
                    return result = GameOPResultCode.FarQuestInfoError;
                }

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
