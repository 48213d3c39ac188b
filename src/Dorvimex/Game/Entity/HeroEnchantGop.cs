/*
 * Rolls random bonuses for a hero's enchant slot and spends the required materials. An optional
 * boost multiplies each roll and costs a second list of items. check confirms that every material
 * and boost item is held in sufficient quantity, and it stores a code only on failure. execute
 * then picks ENCHANT_ROLL_COUNT distinct attributes from the slot's data row, scales a random
 * value for each, writes the results into addValue and deletes the materials.
 */
using UnityEngine;
using Dorvimex.Core.Data;
using System.Collections.Generic;
using System;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Entity
{
    public class HeroEnchantGop : GameOPBase
    {
        #region public function
        public int heroId;
        public int enchantId;
        public bool isBoost;

        public HeroDBEntity hero;
        /// <summary>
        /// addValue maps each attribute rolled in the last execute to its rolled bonus, and it is
        /// cleared at the start of every execute.
        /// </summary>
        public Dictionary<AttributeType, float> addValue = new Dictionary<AttributeType, float>();

        public HeroEnchantGop(int heroId, int enchantId, bool isBoost)
        {
            this.heroId = heroId;
            this.enchantId = enchantId;
            this.isBoost = isBoost;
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

                HeroDBEntity p = pd.heroDictionary[heroId];
                // The row key joins the hero's id and the enchant slot, for example "7_2" for hero
                // 7 and slot 2.
                string key = p.heroId + "_" + enchantId;
                HeroEnchantExcelEntity enchantExcel = HeroEnchantExcelManager.Instance.GetDataByID(key);

                // A missing item and a short item give the same ItemQuantityIsNotEnough code.
                for (int i = 0; i < enchantExcel.materialList.Count; ++i)
                {
                    if (!pd.itemDictionary.ContainsKey(enchantExcel.materialList[i].itemId))
                    {
                        return result = GameOPResultCode.ItemQuantityIsNotEnough;
                    }

                    if (pd.itemDictionary[enchantExcel.materialList[i].itemId].quantity < enchantExcel.materialList[i].quantity)
                    {
                        return result = GameOPResultCode.ItemQuantityIsNotEnough;
                    }
                }

                // Boost items are checked only when isBoost is set, and they have their own
                // failure code.
                if (isBoost)
                {
                    for (int i = 0; i < enchantExcel.boostList.Count; ++i)
                    {
                        if (!pd.itemDictionary.ContainsKey(enchantExcel.boostList[i].itemId))
                        {
                            return result = GameOPResultCode.EnchantBoostMaterialNotEnough;
                        }

                        if (pd.itemDictionary[enchantExcel.boostList[i].itemId].quantity < enchantExcel.boostList[i].quantity)
                        {
                            return result = GameOPResultCode.EnchantBoostMaterialNotEnough;
                        }
                    }
                }
            }

            // An untouched result means every requirement was met, so Success is returned without
            // being stored.
            return result == GameOPResultCode.NotInOP ? GameOPResultCode.Success : result;
        }

        /// <summary>
        /// 執行角色附魔的動作
        /// </summary>
        /// <param name="playerData"></param>
        /// <returns></returns>
        public override GameOPResultCode execute(PlayerData playerData)
        {
            // Once a result is stored, execute returns it instead of rolling again.
            if (this.result != GameOPResultCode.NotInOP)
            {
                return this.result;
            }

            GameOPResultCode result = check(playerData);
            List<AttributeType> attributeList = new List<AttributeType>();
            addValue.Clear();
            if (result == GameOPResultCode.Success)
            {
                // Generate random value
                System.Random rd = new System.Random();
                float boostRatio = 1.0f;

                if (isBoost)
                {
                    // Without a boost the ratio stays 1.0, so the rolls are unscaled.
                    boostRatio = GameDefinitions.Instance.ENCHANT_BOOST_RATIO;
                }

                HeroDBEntity p = playerData.heroDictionary[heroId];
                string key = p.heroId + "_" + enchantId;
                HeroEnchantExcelEntity enchantExcel = HeroEnchantExcelManager.Instance.GetDataByID(key);

                foreach (var element in enchantExcel.enchantAttribute)
                {
                    attributeList.Add(element.Key);
                }

                // The existing addValue of each attribute on the hero's slot is zeroed before the
                // new rolls.
                foreach (var element in p.enchantDic[enchantId].attributeDic)
                {
                    element.Value.addValue = 0.0f;
                }

                for (int i = 0; i < GameDefinitions.Instance.ENCHANT_ROLL_COUNT; ++i)
                {
                    // Each pick is removed from attributeList after use, so one attribute is never
                    // rolled twice and addValue.Add never meets a duplicate key.
                    int select = rd.Next(0, attributeList.Count);
                    // The range is built from the attribute's table value minus 1. For example, a
                    // table value of 1.5 with factors 0.5 and 1.0 gives a range from 0.25 to 0.5.
                    float lower = GameDefinitions.Instance.ENCHANT_ROLL_LOWER * (enchantExcel.enchantAttribute[attributeList[select]] - 1f) ;
                    float upper = GameDefinitions.Instance.ENCHANT_ROLL_UPPER * (enchantExcel.enchantAttribute[attributeList[select]] - 1f);
                    double rate = rd.NextDouble();
                    // Continuing that example, a rate of 0.4 gives 0.25 + 0.4 × 0.25 = 0.35,
                    // rounded to five decimals before the boost ratio is applied.
                    float tmp = (float)Math.Round((rate * (upper - lower) + lower), 5) * boostRatio;
                    addValue.Add(attributeList[select], tmp);
                    attributeList.RemoveAt(select);
                }

                // Materials are deleted only after all the rolls, and the results of these
                // deletions are not inspected.
                for (int i = 0; i < enchantExcel.materialList.Count; ++i)
                {
                    DeleteItemGOP tmp = new DeleteItemGOP(enchantExcel.materialList[i].itemId, enchantExcel.materialList[i].quantity, true);
                    tmp.execute(playerData);
                }


                // Boost items are spent only on a boosted enchant, and a null boost list is
                // skipped here.
                if (isBoost && enchantExcel.boostList != null)
                {
                    for (int i = 0; i < enchantExcel.boostList.Count; ++i)
                    {
                        DeleteItemGOP tmp = new DeleteItemGOP(enchantExcel.boostList[i].itemId, enchantExcel.boostList[i].quantity, true);
                        tmp.execute(playerData);
                    }
                }

                return this.result = GameOPResultCode.Success;

            }

            return this.result;
        }
        #endregion
    }
}
