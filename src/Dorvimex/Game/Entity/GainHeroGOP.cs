using System.Collections.Generic;
using System.Linq;



using Dorvimex.Core.Data;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Factory;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 代表取得角色的遊戲動作
    /// </summary>
    public class GainHeroGOP : GameOPBase
    {

        #region fields and properties
        /// <summary>
        /// 欲獲取Hero的ID
        /// </summary>
        public int heroId;

        /// <summary>
        /// 取得的英雄
        /// </summary>
        public HeroDBEntity targetHero;
        #endregion

        /// <summary>
        /// 建構子
        /// </summary>
        /// <param name="heroId"></param>
        public GainHeroGOP(int heroId)
        {
            this.heroId = heroId;
        }


        #region implement interface
        /// <summary>
        /// 系統等級限制的名稱
        /// </summary>
        public override string levelConstriantName
        {
            get { return SubSystemType.HeroPage.ToString(); }
        }

        /// <summary>
        /// 執行取得角色的動作
        /// </summary>
        /// <param name="playerData"></param>
        /// <returns></returns>
        public override GameOPResultCode execute(PlayerData playerData)
        {
            //try action only when result is not taken. if result is taken, just return.
            if (result == GameOPResultCode.NotInOP)
            {
                //check system level
                if (!playerData.isSubSystemAvalible(levelConstriantName))
                {
                    return result = GameOPResultCode.PlayerLevelIsNotEnough;
                }

                #region logic checking

                #region check hero
                // A temporary entity is built only to resolve the hero's sheet data; an id with no
                // sheet row fails here.
                targetHero = new HeroDBEntity();
                targetHero.heroId = this.heroId;

                if (targetHero.heroExcelEntity == null)
                {
                    //if the hero is not found, return HeroNotFound
                    return result = GameOPResultCode.HeroNotFound;
                }
                #endregion

                // A hero not yet owned is created at rank 1 with zero exp, full field life, empty
                // mana, its starting star and no equipment.
                if (!playerData.heroDictionary.ContainsKey(heroId))    //if the hero is not exist
                {
                    HeroDBEntity newHero = DataFactoryBase.Instance.createHero(playerData, playerData.playerDBEntity);
                    newHero.heroId = heroId;
                    newHero.exp = 0;
                    newHero.rank = 1;
                    newHero.farQuestLifePercentage = 100.0f;
                    newHero.farQuestManaPercentage = 0.0f;
                    newHero.star = targetHero.heroExcelEntity.startingStar;
                    newHero.cleanAllEquip();

                    //id and key are the same
                    playerData.heroDictionary.Add(newHero.heroId, newHero);

                    result = GameOPResultCode.Success;

                    
                    // The mission counter receives the gain from the stored fight power to the
                    // recalculated one before the stored value is overwritten.
                    int newFightPower = newHero.getFightPower(playerData, true);
                    
                    // Record mission log
                    playerData.missionController.addMissionCount(MissionRequireType.TargetHeroIncreaseFightPower, newFightPower - newHero.fightPower, newHero.heroId.ToString());
                    //change newHero fight power to new calculated value
                    newHero.fightPower = newFightPower;

                    playerData.saveToDatabase();

                    //直接設定player 的fightpower
                    UpdateTotalAndMaxFightPowerGOP updateGOP = new UpdateTotalAndMaxFightPowerGOP(newHero, 0, newFightPower);
                    updateGOP.execute(playerData);
                }
                else    //if the hero had exist, merge item from excelentity
                {
                    // A hero already owned is converted into its gacha transform item; if none is
                    // defined nothing is granted, yet the same result code is still returned.
                    ItemDBEntity itemEntity = HeroExcelManager.Instance.GetDataByID(heroId).gachaTransformItem;

                    //check if the soulgem exists in excelitem
                    if(itemEntity != null)
                    {
                        //gain item
                        GainItemGOP gainItemGOP = new GainItemGOP(itemEntity);
                        gainItemGOP.execute(playerData);
                    }

                    return result = GameOPResultCode.SuccessButHeroExistAndGainSoulGem;
                }
                #endregion
            }
            return result;
        }

        /// <summary>
        /// 回滾
        /// </summary>
        /// <param name="playerData"></param>
        /// <returns></returns>
        public override GameOPResultCode rollback(PlayerData playerData)
        {

            // Undo depends on which branch ran: a new hero is removed, while a duplicate gives
            // back the soul gems at the summon price of its starting star.
            switch (result)
            {
                case GameOPResultCode.Success:
                    playerData.heroDictionary.Remove(heroId);
                    break;
                case GameOPResultCode.SuccessButHeroExistAndGainSoulGem:
                    //delete summon price amount of soul gem
                    HeroStarPriceExcelEntity priceEntity = HeroStarPriceExcelManager.Instance.GetDataByID(this.targetHero.heroExcelEntity.startingStar);
                    DeleteItemGOP deleteGOP = new DeleteItemGOP(targetHero.heroExcelEntity.soulGemItemId, priceEntity.summonPrice, true);
                    deleteGOP.execute(playerData);
                    break;
            }
            return result = GameOPResultCode.NotInOP;
        }


        #endregion
    }
}
