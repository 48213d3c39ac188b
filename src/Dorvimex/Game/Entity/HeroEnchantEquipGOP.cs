/*
 * Raises the enchant value of one equipped item by spending a list of material stacks. Each stack
 * adds its item's enchantPoint times its quantity. Materials are deleted one at a time through
 * DeleteItemGOP, and if any deletion fails, the ones already done are rolled back. The summed
 * points are added to the item, any excess over the maximum is cut off, and the levels gained are
 * counted toward the EnchantEquip mission.
 */
using UnityEngine;
using Dorvimex.Core.Data;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 幫角色裝備進行附魔的操作
    /// </summary>
    public class HeroEnchantEquipGOP : GameOPBase
    {

        /// <summary>
        /// 要進行附魔的角色ID
        /// </summary>
        public int heroId;

        /// <summary>
        /// 要進行附魔的裝備位置
        /// </summary>
        public int equipPos;

        /// <summary>
        /// 用於附魔的材料清單
        /// </summary>
        public List<ItemDBEntity> materialList = new List<ItemDBEntity>();

        /// <summary>
        /// 可以進行附魔相關的道具總共提供的附魔點數
        /// </summary>
        public int totalEnchantPoint;

        /// <summary>
        /// 操作前的裝備等級
        /// </summary>
        public EquipLevelExpData oldLevel = new EquipLevelExpData();

        /// <summary>
        /// 操作後的裝備等級
        /// </summary>
        public EquipLevelExpData newLevel = new EquipLevelExpData();

        /// <summary>
        /// 建構子
        /// </summary>
        /// <param name="heroId"></param>
        /// <param name="equipPos"></param>
        /// <param name="materialList"></param>
        public HeroEnchantEquipGOP(int heroId, int equipPos, List<ItemDBEntity> materialList)
        {
            this.heroId = heroId;
            this.equipPos = equipPos;
            // The caller's list is stored as given, and execute only reads it.
            this.materialList = materialList;
        }

        #region implement interface
        /// <summary>
        /// 系統等級限制的名稱
        /// </summary>
        public override string levelConstriantName
        {
            // The EquipEnchantPage subsystem level gates this operation through
            // isSubSystemAvalible.
            get { return SubSystemType.EquipEnchantPage.ToString(); }
        }

        /// <summary>
        /// 執行角色裝備進行附魔操作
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

                if (!playerData.heroDictionary.ContainsKey(heroId))
                {
                    return result = GameOPResultCode.HeroNotFound;
                }

                HeroDBEntity targetHero = playerData.heroDictionary[heroId];
                if (!targetHero.equipItemDict.ContainsKey(equipPos))
                {
                    return result = GameOPResultCode.HeroEquipPositionError;
                }

                ItemDBEntity item = targetHero.equipItemDict[equipPos];

                if (item.enchantValue < 0)
                {
                    // A negative enchantValue marks an empty slot, so there is nothing to enchant.
                    return result = GameOPResultCode.EnchantValueIsNegtive;
                }

                // Materials are not spent on an item that has already reached its maximum enchant
                // value.
                if (item.enchantValue >= item.enchantLevelData.getMaxEnchantValue)
                {
                    return result = GameOPResultCode.HeroEquipEnchantIsMaxLevel;
                }

                //嘗試刪除材料
                totalEnchantPoint = 0;
                // The successful deletions are kept so they can be undone one by one if a later
                // material fails.
                List<DeleteItemGOP> deleteList = new List<DeleteItemGOP>();
                GameOPResultCode lastResultCode = GameOPResultCode.Success;
                foreach (ItemDBEntity material in materialList)
                {
                    DeleteItemGOP deleteGOP = new DeleteItemGOP(material.itemId, material.quantity, true);
                    deleteGOP.execute(playerData);
                    if (deleteGOP.result == GameOPResultCode.Success)
                    {
                        deleteList.Add(deleteGOP);
                        // For example, 4 materials of an item worth 25 points add 100 points.
                        totalEnchantPoint += deleteGOP.targetItem.excelData.enchantPoint * material.quantity;
                    }
                    else
                    {
                        lastResultCode = deleteGOP.result;
                        break;
                    }
                }

                //如果有刪除失敗
                if ((int)lastResultCode <= 0)
                {
                    // The failure branch is taken when the code's integer value is zero or less. A
                    // loop that finishes without a failure leaves lastResultCode at Success.
                    foreach (DeleteItemGOP deleteGOP in deleteList)
                    {
                        deleteGOP.rollback(playerData);
                    }
                    return result = lastResultCode;
                }

                // An empty material list, or materials worth no points, gives a total of 0 and
                // ends here.
                if (totalEnchantPoint <= 0)
                {
                    return result = GameOPResultCode.TotalEnchantValueIsNegtive;
                }

                //更新附魔等級
                oldLevel = item.enchantLevelData;
                targetHero.changeEquipValue(playerData, equipPos, item.enchantValue + totalEnchantPoint);
                item = targetHero.equipItemDict[equipPos];
                bool isReachMax = false;
                if (item.enchantValue >= item.enchantLevelData.getMaxEnchantValue)
                {
                    isReachMax = true;
                    // Points beyond the maximum are dropped. For example, a max of 1000 with 950
                    // plus 120 is stored as 1000, and the SuccessBut result tells the caller so.
                    item.enchantValue = item.enchantLevelData.getMaxEnchantValue;
                    targetHero.changeEquipValue(playerData, equipPos, item.enchantValue);
                }
                newLevel = item.enchantLevelData;
                // The mission counts the levels gained rather than the points; a gain that stays
                // within one level adds 0.
                int intervalLevel = newLevel.level - oldLevel.level;

                playerData.missionController.addMissionCount(MissionRequireType.EnchantEquip, intervalLevel, string.Empty);

                if (isReachMax)
                {
                    return result = GameOPResultCode.SuccessButHeroEquipEnchantIsMaxLevel;
                }
                else
                {
                    return result = GameOPResultCode.Success;
                }


            }
            return result;
        }
        #endregion
    }
}
