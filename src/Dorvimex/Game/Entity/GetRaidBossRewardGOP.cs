/*
 * Decides whether a player may claim a raid boss reward, and grants it. check adds up the damage
 * in the player's still-claimable records on the boss and compares the total with a percentage of
 * the boss's max HP. It does this separately for the boss's owner and for other attackers, so each
 * case gets its own result code. execute reruns check, marks the player's records as claimed, and
 * hands out the normal reward list, the owner reward list or both through GainItemGOP. Everything
 * granted is collected in fullRewardList.
 */
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    public class GetRaidBossRewardGOP:GameOPBase
    {
        /// <summary>
        /// The boss whose records check reads and whose records execute marks as claimed.
        /// </summary>
        public RaidBossDBEntity raidBossData;
        /// <summary>
        /// Items granted by the latest successful execute; it is rebuilt on each run so callers can
        /// show the full haul.
        /// </summary>
        public List<ItemDBEntity> fullRewardList = new List<ItemDBEntity>();

        public GetRaidBossRewardGOP(RaidBossDBEntity raidBossData)
        {
            this.raidBossData = raidBossData;
        }

        public override string levelConstriantName
        {
            get
            {
                return SubSystemType.NoConstraint.ToString();
            }
        }

        /// <summary>
        /// The owner branch is tested before the attacker branch, so an owner never gets the
        /// non-owner codes.
        /// </summary>
        public GameOPResultCode check(PlayerData playerData)
        {
            if (!playerData.isSubSystemAvalible(levelConstriantName))
            {
                return GameOPResultCode.PlayerLevelIsNotEnough;
            }

            // A null record list is reported as missing; an empty list falls through to
            // RaidBossHasRewarded because Exists finds nothing.
            if (raidBossData.recordList == null)
            {
                return GameOPResultCode.RaidBossRecordNotExist;
            }

            // An owner with no claimable record of their own gets RaidBossHasRewarded, the same as
            // any other attacker.
            if (raidBossData.playerKey == playerData.playerDBEntity.playerKey)
            {
                if (raidBossData.recordList.Exists(r => r.attackerKey == playerData.playerDBEntity.playerKey
                         && r.isAbleToGetReward))
                {
                    long totalDamage = 0;
                    foreach (RaidBossRecordDBEntity record in raidBossData.recordList)
                    {
                        if (record.attackerKey == playerData.playerDBEntity.playerKey && record.isAbleToGetReward)
                        {
                            totalDamage += record.damage;
                        }
                    }

                    // The threshold is maxHp times minRewardDamage percent, computed in float; for
                    // example maxHp 10000 and minRewardDamage 5 give 500, and a total damage of
                    // exactly 500 qualifies.
                    if (totalDamage >= raidBossData.maxHp * raidBossData.ActivityExcel.minRewardDamage * 0.01f)
                    {
                        return GameOPResultCode.SuccessAndIsRaidBossOwner;
                    }
                    // An owner below the threshold still gets a distinct code, so execute can
                    // grant the owner reward without the normal one.
                    return GameOPResultCode.DamageNotEnoughButIsRaidBossOwner;
                }
                else
                {
                    return GameOPResultCode.RaidBossHasRewarded;
                }

            }
            if (raidBossData.recordList.Exists(r => r.attackerKey == playerData.playerDBEntity.playerKey
                         && r.isAbleToGetReward))
            {
                long totalDamage = 0;
                foreach (RaidBossRecordDBEntity record in raidBossData.recordList)
                {
                    if (record.attackerKey == playerData.playerDBEntity.playerKey && record.isAbleToGetReward)
                    {
                        totalDamage += record.damage;
                    }
                }

                if (totalDamage >= raidBossData.maxHp * raidBossData.ActivityExcel.minRewardDamage * 0.01f)
                {
                    return GameOPResultCode.SuccessButNotRaidBossOwner;
                }
                return GameOPResultCode.RaidBossDamageNotEnough;
            }
            else
            {
                return GameOPResultCode.RaidBossHasRewarded;
            }
        }


        public override GameOPResultCode execute(PlayerData playerData)
        {
            // The branches below compare result against the specific check codes, so that code
            // must stay in result until the rewards are granted.
            result = check(playerData);
            if (result.IsGeneralSuccsess())
            {
                fullRewardList = new List<ItemDBEntity>();

                //執行
                foreach (RaidBossRecordDBEntity record in raidBossData.recordList)
                {
                    // Every record of this player is cleared, not only the ones that were counted,
                    // so a second claim hits RaidBossHasRewarded.
                    if (record.attackerKey == playerData.playerDBEntity.playerKey)
                    {
                        record.isAbleToGetReward = false;
                    }
                }

                RaidBossActivityExcelEntity excel = raidBossData.ActivityExcel;
                List<ItemDBEntity> rewardItemList = excel.GetRewardItemList(raidBossData.level);
                // The normal reward is skipped only for an owner who dealt too little damage.
                if (result != GameOPResultCode.DamageNotEnoughButIsRaidBossOwner)
                {
                    fullRewardList.AddRange(rewardItemList);
                    foreach (ItemDBEntity reward in rewardItemList)
                    {
                        GainItemGOP gop = new GainItemGOP(reward);
                        gop.execute(playerData);
                    }
                }

                // The owner reward depends on ownership alone, so an owner gets it whether or not
                // they reached the damage threshold.
                if (result == GameOPResultCode.SuccessAndIsRaidBossOwner || result == GameOPResultCode.DamageNotEnoughButIsRaidBossOwner)
                {
                    List<ItemDBEntity> ownerRewardItemList = excel.GetOwnerRewardItemList(raidBossData.level);
                    fullRewardList.AddRange(ownerRewardItemList);
                    foreach (ItemDBEntity reward in ownerRewardItemList)
                    {
                        GainItemGOP gop = new GainItemGOP(reward);
                        gop.execute(playerData);
                    }
                }



                // The specific code is collapsed to plain Success, so callers read what was
                // granted from fullRewardList rather than from result.
                return result = GameOPResultCode.Success;
            }
            return result;
        }

        public override GameOPResultCode rollback(PlayerData playerData)
        {
            return result = GameOPResultCode.none;
        }
    }
}
