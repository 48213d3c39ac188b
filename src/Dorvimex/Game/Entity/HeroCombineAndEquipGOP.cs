/*
 * Equips the item that belongs in one slot of a hero. If the player has no copy of that item, it
 * is first crafted through CombineItemGOP. After the checks on subsystem, hero, rank, slot,
 * emptiness and level, one copy is removed from the inventory with DeleteItemGOP. The slot is then
 * marked as equipped at enchant value 0, and an equip log is written. Mission counts, the hero's
 * stored fight power and the player's total and maximum fight power are updated from power
 * readings taken before and after the change.
 */
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Factory;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 代表合成指定物品及裝備到指定英雄身上的遊戲行為
    /// </summary>
    public class HeroCombineAndEquipGOP : GameOPBase
    {
        /// <summary>
        /// 英雄Id
        /// </summary>
        public int heroId;
        /// <summary>
        /// 裝備位置
        /// </summary>
        public int equipPos;

        /// <summary>
        /// 配戴裝備的英雄，此Hero為原本的資料
        /// </summary>
        public HeroDBEntity hero;

        /// <summary>
        /// 合成後，指定位置的裝備
        /// </summary>
        public ItemDBEntity item;
        
        /// <summary>
        /// This field holds the deletion that consumes the equipped copy, created only once the
        /// item is known to be available.
        /// </summary>
        private DeleteItemGOP deleteGOP;

        /// <summary>
        /// 建構子
        /// </summary>
        /// <param name="heroId"></param>
        /// <param name="equipPos"></param>
        public HeroCombineAndEquipGOP(int heroId, int equipPos)
        {
            this.heroId = heroId;
            this.equipPos = equipPos;
        }

        #region implement interface
        /// <summary>
        /// 系統等級限制的名稱
        /// </summary>
        public override string levelConstriantName
        {
            get { return SubSystemType.HeroEquip.ToString(); }
        }

        /// <summary>
        /// 執行合成裝備的動作
        /// </summary>
        /// <param name="playerData"></param>
        /// <returns></returns>
        public override GameOPResultCode execute(PlayerData playerData)
        {
            #region check system available
            if (!playerData.isSubSystemAvalible(levelConstriantName))
            {
                // These early returns do not store into result, unlike the other operations here,
                // and execute does not check result before running.
                return GameOPResultCode.PlayerLevelIsNotEnough;
            }
            #endregion

            #region check hero valid
            if (!playerData.heroDictionary.ContainsKey(heroId))
            {
                return GameOPResultCode.HeroNotFound;
            }
            #endregion

            hero = playerData.heroDictionary[heroId];
            
            #region check number of hero equipment enough
            HeroRankExcelEntity heroRank = hero.rankEntity;
            if (heroRank == null)
            {
                return GameOPResultCode.HeroRankNotFound;
            }
            #endregion

            #region check hero equipment position valid
            if (!hero.equipItemDict.ContainsKey(equipPos))
            {
                return GameOPResultCode.HeroEquipPositionError;
            }
            #endregion
            
            //create item dbentity to make sure whether the item exist
            item = new ItemDBEntity(hero.equipItemDict[equipPos].itemId, 1, 0.0f);

            //if the target position's item is not empty
            if (hero.equipItemDict[equipPos].enchantValue >= 0)
            {
                // A slot counts as empty while its enchantValue is negative; zero or above means
                // something is already equipped there.
                return GameOPResultCode.HeroEquipIsAlreadyExist;
            }

            // The hero's level must reach the requireLevel of the item assigned to that slot.
            if (hero.levelData.level < hero.equipItemDict[equipPos].excelData.requireLevel)
            {
                return GameOPResultCode.HeroLevelIsNotEnough;
            }



            CombineItemGOP combineGop;
            //如果庫存有目標物品且該物品數量幫次數大於等於需求數量，則不需要合成
            if (playerData.itemDictionary.ContainsKey(item.itemId) && playerData.itemDictionary[item.itemId].quantity >= item.quantity)
            {
                // One owned copy is enough, since item was built with quantity 1, so no crafting
                // is needed.
                result = GameOPResultCode.Success;
            }
            else
            {
                //id is same as excelitem id
                combineGop = new CombineItemGOP(item.itemId, 1);
                // Otherwise exactly one copy is crafted, and the combine result decides whether
                // execution continues.
                result = combineGop.execute(playerData);
            }

            //if combine is not success
            if (!result.IsGeneralSuccsess())
            {
                return result;
            }

            //delete from items first
            deleteGOP = new DeleteItemGOP(item.itemId, item.quantity, true);
            // Deletability is confirmed before the fight power is read or anything changes, so a
            // refusal here leaves the hero untouched.
            GameOPResultCode deleteResult = deleteGOP.checkDeletable(playerData);
            //delete combine item DBEntity from player item dictionary

            if (!deleteResult.IsGeneralSuccsess())
            {
                return deleteResult;
            }

            //get hero fight power before equip new item
            int oldFightPower = hero.getFightPower(playerData, true);

            //change equip item to db
            deleteGOP.execute(playerData);
            // Setting the slot's value to 0 turns a negative "empty" slot into an equipped item at
            // base enchantment.
            hero.changeEquipValue(playerData, equipPos, 0);
            playerData.missionController.addMissionCount(MissionRequireType.HeroEquipItemCount, 1, string.Empty);

            // The log is created after the slot changes, so it sees the equipped state.
            DataFactoryBase.Instance.createHeroEquipLog(playerData, this);

            //get hero fight power after equip new item
            int newFightPower = hero.getFightPower(playerData, true);
            playerData.missionController.addMissionCount(MissionRequireType.TargetHeroIncreaseEquip, 1, hero.heroId.ToString());
            // The fight power gain is measured against the hero's stored fightPower, and that
            // field is overwritten just after.
            playerData.missionController.addMissionCount(MissionRequireType.TargetHeroIncreaseFightPower, newFightPower - hero.fightPower, hero.heroId.ToString());
            hero.fightPower = newFightPower;

            // The player-wide update receives the before and after readings so it can adjust the
            // total and the maximum.
            UpdateTotalAndMaxFightPowerGOP updateGOP = new UpdateTotalAndMaxFightPowerGOP(hero, oldFightPower, newFightPower);
            updateGOP.execute(playerData);

            return result = GameOPResultCode.Success;
        }



        #endregion
    }
}
