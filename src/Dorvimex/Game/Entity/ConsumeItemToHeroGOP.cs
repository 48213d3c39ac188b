/*
 * Consumes a stack of hero-consumable items on one hero and turns them into experience, either as
 * a fixed amount per item or as exactly enough to reach the next level. execute checks, in order,
 * that the subsystem is unlocked, that the item exists and is a HeroConsumable, and that the
 * player owns the hero. It then deletes the items through DeleteItemGOP before granting anything.
 * The grant goes through a HeroGainExpGOP kept in gainExpGOP, and any refusal after the deletion
 * is undone with deleteItemGOP.rollback.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Factory;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 代表消耗道具到指定角色身上的遊戲行為
    /// </summary>
    public class ConsumeItemToHeroGOP : GameOPBase
    {
        /// <summary>
        /// 消耗道具的目標角色ID
        /// </summary>
        public int heroId ;
        /// <summary>
        /// 用於消耗的物品ID
        /// </summary>
        public int itemId;
        /// <summary>
        /// 用於消耗的物品數量
        /// </summary>
        public int quantity ;
        
        /// <summary>
        /// 給與角色經驗的Operation物件
        /// </summary>
        public HeroGainExpGOP gainExpGOP;

        /// <summary>
        /// 建構子
        /// </summary>
        /// <param name="heroId"></param>
        /// <param name="itemId"></param>
        /// <param name="quantity"></param>
        public ConsumeItemToHeroGOP(int heroId, int itemId, int quantity)
        {
            this.heroId = heroId;
            this.itemId = itemId;
            this.quantity = quantity;
        }

        #region implement interface
        /// <summary>
        /// 系統等級限制的名稱
        /// </summary>
        public override string levelConstriantName
        {
            // execute passes this name to isSubSystemAvalible, so the operation is gated by
            // whatever player level the ItemPage subsystem requires.
            get { return SubSystemType.ItemPage.ToString(); }
        }

        /// <summary>
        /// 執行消耗道具到角色身上的動作
        /// </summary>
        /// <param name="playerData"></param>
        /// <returns></returns>
        public override GameOPResultCode execute(PlayerData playerData)
        {
            //try action only when result is not taken. if result is taken, just return.
            if (result == GameOPResultCode.NotInOP)
            {
                #region basic constraint checking
                //check system level
                if (!playerData.isSubSystemAvalible(levelConstriantName))
                {
                    // Each failure stores its code in result as well as returning it, so a later
                    // execute call on the same object skips the whole block and returns that code
                    // again.
                    return result = GameOPResultCode.PlayerLevelIsNotEnough;
                }
                #endregion

                #region logic checking
                // A null entity means no data row exists for itemId.
                ItemExcelEntity itemEntity = DataWithIDManager<ItemExcelEntity, int>.Instance.GetDataByID(this.itemId);
                if (itemEntity == null)
                {
                    //if the item is not found, return ItemIdNotExist
                    return result = GameOPResultCode.ItemIdNotExist;
                }
                #region basic checking - item type
                if(itemEntity.itemType != ItemType.HeroConsumable)
                {
                    return result = GameOPResultCode.ItemTypeIsNotMatch;
                }
                #endregion

                #region basic checking - hero exist
                if (!playerData.heroDictionary.ContainsKey(heroId))
                {
                    //if the hero is not found, return 	HeroNotFound
                    return result = GameOPResultCode.HeroNotFound;
                }
                #endregion

                #region main logic
                // The ContainsKey check above guarantees this indexer finds the hero.
                HeroDBEntity targetHero = playerData.heroDictionary[heroId];

                //delete item first
                DeleteItemGOP deleteItemGOP = new DeleteItemGOP(itemId, quantity, true);
                // The deletion happens before any effect is applied, so each later refusal has to
                // undo it with deleteItemGOP.rollback.
                deleteItemGOP.execute(playerData);
                if (deleteItemGOP.result != GameOPResultCode.Success)
                {
                    return result = deleteItemGOP.result;
                }

                // Both branches return, so only the first exp or level attribute in the item takes
                // effect. If no attribute matches, the loop ends with result still NotInOP, and
                // that is what execute returns.
                foreach (ItemAttribute itemAttrib in itemEntity.itemAttributes.Values)
                {
                    if (itemAttrib.attributeType == AttributeType.ItemIncreaseHeroExp)
                    {
                        // The experience scales with the stack, for example baseValue 500 and
                        // quantity 3 give 1500 experience.
                        int finalExp = itemAttrib.baseValue * quantity;

                        //add exp to hero
                        this.gainExpGOP = new HeroGainExpGOP(heroId, finalExp);
                        this.gainExpGOP.execute(playerData);

                        // The consumed items are returned when the hero is at max level or the
                        // exp grant fails for any other reason.
                        if (this.gainExpGOP.result == GameOPResultCode.ReachMaxLevelByHeroLevel ||
                            !this.gainExpGOP.result.IsGeneralSuccsess()
                            )
                        {
                            // The condition tests ReachMaxLevelByHeroLevel separately, so that
                            // code restores the items whether or not IsGeneralSuccsess accepts it.
                            deleteItemGOP.rollback(playerData);
                        }

                        if (this.gainExpGOP.result.IsGeneralSuccsess())
                        {
                            // The tutorial flag check runs only when the exp grant reports a
                            // general success.
                            CheckTutorialWhenSetPlayerFlag_GOP checkTutorialGOP = new CheckTutorialWhenSetPlayerFlag_GOP("TUTORIAL_FUNC_EXP");
                            checkTutorialGOP.execute(playerData);
                        }


                        return result = this.gainExpGOP.result;
                    }
                    else if (itemAttrib.attributeType == AttributeType.ItemIncreaseHeroLevel)
                    {
                        //check whether the hero has a next level
                        if (!targetHero.levelData.hasNextLevel)
                        {
                            // A hero with no next level cannot use a level item, so the deleted
                            // items are returned first.
                            deleteItemGOP.rollback(playerData);
                            return result = GameOPResultCode.ReachMaxLevelByHeroLevel;
                        }

                        //check whether the target level is reached or not
                        if (targetHero.levelData.level >= itemAttrib.baseValue)
                        {
                            deleteItemGOP.rollback(playerData);
                            // baseValue is compared as a target level. With baseValue 30 and a
                            // hero already at level 30, the item has nothing to give.
                            return result = GameOPResultCode.CanNotReachTargetLevel;
                        }

                        //check whether the hero level is reached the level or not
                        if (targetHero.levelData.level < itemEntity.requireLevel)
                        {
                            deleteItemGOP.rollback(playerData);
                            // The hero's level must be at least the item's requireLevel; below it
                            // the items are restored and the call refuses.
                            return result = GameOPResultCode.HeroLevelIsNotEnough;
                        }

                        // This is exactly the experience still missing for the next level, for
                        // example nextLevelExp 1200 and currentExp 450 give 750.
                        int gainExp = targetHero.levelData.nextLevelExp - targetHero.levelData.currentExp;
                        this.gainExpGOP = new HeroGainExpGOP(heroId, gainExp);
                        this.gainExpGOP.execute(playerData);

                        if (this.gainExpGOP.result == GameOPResultCode.ReachMaxLevelByHeroLevel ||
                            !this.gainExpGOP.result.IsGeneralSuccsess()
                            )
                        {
                            deleteItemGOP.rollback(playerData);
                        }

                        return result = this.gainExpGOP.result;

                    }
                }
                #endregion
                #endregion
            }

            return result;
        }

        /// <summary>
        /// 回復
        /// </summary>
        /// <param name="playerData"></param>
        /// <returns></returns>
        public override GameOPResultCode rollback(PlayerData playerData)
        {
            // Whatever the earlier outcome, rollback only resets result to NotInOP, so the same
            // object can run execute again.
            if (result == GameOPResultCode.Success)
            {

            }
            return result = GameOPResultCode.NotInOP;
        }

        #endregion

    }
}
