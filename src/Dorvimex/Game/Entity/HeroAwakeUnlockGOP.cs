/*
 * Raises a hero's awaken tier by one, after a side-effect-free check and the spending of the
 * tier's item cost. The data row for the next tier is found with the key heroId_nextTier. check
 * leaves result untouched when everything passes, and execute repeats the lookup before deleting
 * items and recording oldTier and newTier.
 */
using UnityEngine;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    public class HeroAwakeUnlockGOP : GameOPBase
    {
        #region public function
        public int heroId;
        public HeroDBEntity hero;

        public int oldTier;
        public int newTier;

        public HeroAwakeUnlockGOP(int heroId)
        {
            this.heroId = heroId;
        }
        #endregion

        #region implement interface
        /// <summary>
        /// 系統等級限制的名稱
        /// </summary>
        public override string levelConstriantName
        {
            get { return SubSystemType.NoConstraint.ToString(); }
        }

        /// <summary>
        /// check only reads state; on success it returns Success without storing it, so execute can
        /// still proceed afterwards.
        /// </summary>
        public GameOPResultCode check(PlayerData pd)
        {
            //try action only when result is not taken. if result is taken, just return.
            if (result == GameOPResultCode.NotInOP)
            {
                //check system level
                if (!pd.isSubSystemAvalible(levelConstriantName))
                {
                    return result = GameOPResultCode.PlayerLevelIsNotEnough;
                }

                // Check hero exist
                if (!pd.heroDictionary.ContainsKey(heroId))
                {
                    return result = GameOPResultCode.HeroNotFound;
                }

                HeroDBEntity hero = pd.heroDictionary[heroId];

                // Get excel
                string key = hero.heroId + "_" + (hero.awakenTier + 1);
                // For hero 12 at tier 2 the key is "12_3", which is the row for the tier being
                // unlocked.
                HeroAwakenExcelEntity awakeExcel = HeroAwakenExcelManager.Instance.GetDataByID(key);

                // Check current state
                int totalTier = HeroAwakenExcelManager.Instance.heroAwakenTable[hero.heroId].Count;
                // totalTier is the number of awaken rows for this hero. A hero whose tier already
                // equals that count has no further tier.
                if (hero.awakenTier >= totalTier)
                {
                    return result = GameOPResultCode.HeroAwakenIsTopTier;
                }

                bool judge = awakeExcel.checkUnlock(hero, pd);
                if (!judge)
                {
                    return result = GameOPResultCode.UnableUnlockHeroAwaken;
                }

                //如果需要道具則檢查是否可扣除
                if (awakeExcel.tierItem != null)
                {
                    DeleteItemGOP deleteGOP = new DeleteItemGOP(awakeExcel.tierItem.itemId, awakeExcel.tierItem.quantity, true);
                    GameOPResultCode result = deleteGOP.checkDeletable(pd);
                    if (result != GameOPResultCode.Success)
                    {
                        return this.result = result;
                    }
                }
            }

            // While result is still NotInOP every check has passed, so the caller sees Success;
            // otherwise the stored failure code is returned.
            return (int)result == (int)GameOPResultCode.NotInOP ? GameOPResultCode.Success : result;
        }

        /// <summary>
        /// 執行角色覺醒解鎖的動作
        /// </summary>
        /// <param name="playerData"></param>
        /// <returns></returns>
        public override GameOPResultCode execute(PlayerData playerData)
        {
            // A stored result means this object already ran, so it returns that result instead of
            // awakening twice.
            if ((int)this.result != (int)GameOPResultCode.NotInOP)
            {
                return this.result;
            }

            GameOPResultCode result = check(playerData);
            if (result == GameOPResultCode.Success)
            {
                hero = playerData.heroDictionary[heroId];

                string key = hero.heroId + "_" + (hero.awakenTier + 1);
                HeroAwakenExcelEntity awakeExcel = HeroAwakenExcelManager.Instance.GetDataByID(key);

                //如果需要道具則扣除
                if (awakeExcel.tierItem != null)
                {
                    DeleteItemGOP deleteGOP = new DeleteItemGOP(awakeExcel.tierItem.itemId, awakeExcel.tierItem.quantity, true);
                    // Unlike in check, the items are actually removed here, and the tier rises
                    // only after that removal succeeds.
                    GameOPResultCode deleteResult = deleteGOP.execute(playerData);
                    if (deleteResult != GameOPResultCode.Success)
                    {
                        return this.result = deleteResult;
                    }
                }

                // oldTier and newTier are kept on the object so the caller can read both after
                // execute.
                oldTier = hero.awakenTier;
                hero.awakenTier = hero.awakenTier + 1;
                newTier = hero.awakenTier;
                // The new tier's gear starts at level 0 of rank 0.
                hero.awakenDic[newTier] = new HeroAwakenEquipDBEntity { heroKey = hero.heroKey, tier = newTier };

                return this.result = GameOPResultCode.Success;

            }

            return this.result;
        }
        #endregion
    }
}
