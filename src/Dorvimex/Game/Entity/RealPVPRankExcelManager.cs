/*
 * Queries over a PvP rank table whose rows give a level, a cumulative exp threshold and rule
 * flags. Several methods index the loaded list directly by level, so they rely on rows being
 * ordered with level equal to list position. getLevelDataFromExp's binary search also needs exp
 * values in ascending order. Results are packed into RealPVPRankLevelData with the level, current
 * exp and matching row. updateExp applies one match result, moving level by at most one step.
 */
using Dorvimex.Core.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorvimex.Game.Entity
{
    public class RealPVPRankExcelManager : DataWithIDManager<RealPVPRankExcelEntity, int>
    {
        public static RealPVPRankExcelManager Instance = new RealPVPRankExcelManager();

        /// <summary>
        /// Returns the level of the final row, so at least one row must be loaded.
        /// </summary>
        public int hightestLevel()
        {
            return GetList[GetList.Count - 1].level;
        }

        public RealPVPRankLevelData getLevelDataFromExp(int totalExp)
        {
            List<int> expList = GetList.Select(x => x.exp).ToList<int>();
            // BinarySearch returns the index of a match, or the bitwise complement of the index of
            // the first larger element.
            int indexResult = expList.BinarySearch(totalExp);
            if (indexResult < 0)
            {
                // Turns that into the last row whose exp is below totalExp. Example: exps 0, 10
                // and 25 with totalExp 17 give ~2, so index 1, while a totalExp of exactly 10
                // gives index 1 directly. Below the first exp the result is -1, and only totalExp
                // is set.
                indexResult = ~indexResult - 1;
            }

            RealPVPRankLevelData realPVPRankLevelData = new RealPVPRankLevelData();
            realPVPRankLevelData.totalExp = totalExp;
            if (indexResult >= 0)
            {
                realPVPRankLevelData.level = GetList[indexResult].level;
                if (indexResult < GetList.Count - 1)
                {
                    realPVPRankLevelData.hasNextLevel = true;
                    // With exps 0, 10 and 25 and totalExp 17, this gives currentExp 7 out of
                    // nextLevelExp 15.
                    realPVPRankLevelData.currentExp = totalExp - GetList[indexResult].exp;
                    realPVPRankLevelData.nextLevelExp = GetList[indexResult + 1].exp - GetList[indexResult].exp;
                    realPVPRankLevelData.excelEntity = GetList[indexResult];
                }
                else
                {
                    realPVPRankLevelData.hasNextLevel = false;
                    realPVPRankLevelData.currentExp = totalExp - GetList[indexResult].exp;
                    // -1 marks the top row, where there is no further threshold.
                    realPVPRankLevelData.nextLevelExp = -1;
                    realPVPRankLevelData.excelEntity = GetList[RealPVPRankExcelManager.Instance.GetList.Count - 1];
                }
            }

            return realPVPRankLevelData;
        }

        /// <summary>
        /// Treats the argument as an exp total clamped to at least zero. Returns the list index of
        /// the last row whose exp is strictly below it, along with that row. A value not above the
        /// first row's exp leaves level 0 and no row.
        /// </summary>
        public RealPVPRankLevelData getResetSessionRealPVPRankLevelData(int level)
        {
            RealPVPRankLevelData realPVPRankLevelData = new RealPVPRankLevelData();
            realPVPRankLevelData.level = 0;
            realPVPRankLevelData.currentExp = Math.Max(0, level);
            for (int i = 0; i < GetList.Count; i++)
            {
                RealPVPRankExcelEntity ite = GetList[i];
                if (realPVPRankLevelData.currentExp > ite.exp)
                {
                    realPVPRankLevelData.level = i;
                    realPVPRankLevelData.excelEntity = ite;
                }
                else
                {
                    break;
                }
            }
            return realPVPRankLevelData;
        }

        /// <summary>
        /// Treats realPVPLevel as an exp total and keeps the level of the last row whose exp is
        /// strictly below it. The scan stops at the first row that is not below. If no row
        /// qualifies, level keeps its default and no row is set.
        /// </summary>
        public RealPVPRankLevelData getResetSessionRealPVPRankLevelData(PlayerDBEntity playerDBEntity)
        {
            RealPVPRankLevelData realPVPRankLevelData = new RealPVPRankLevelData();
            int totalExp = playerDBEntity.realPVPLevel;
            realPVPRankLevelData.currentExp = totalExp;

            for (int i = 0; i < GetList.Count; i++)
            {
                RealPVPRankExcelEntity item = GetList[i];
                if (playerDBEntity.realPVPLevel > item.exp)
                {
                    realPVPRankLevelData.level = item.level;
                    realPVPRankLevelData.excelEntity = item;
                }
                else
                {
                    break;
                }
            }
            return realPVPRankLevelData;
        }

        public RealPVPRankLevelData getRealPVPRankLevelData(PlayerDBEntity playerDBEntity)
        {
            RealPVPRankLevelData realPVPRankLevelData = new RealPVPRankLevelData();

            // Uses realPVPLevel as the list index, so an out-of-range level throws.
            RealPVPRankExcelEntity excelEntity = GetList[playerDBEntity.realPVPLevel];
            realPVPRankLevelData.level = playerDBEntity.realPVPLevel;
            realPVPRankLevelData.currentExp = playerDBEntity.realPVPExp;
            realPVPRankLevelData.excelEntity = excelEntity;

            return realPVPRankLevelData;
        }

        /// <summary>
        /// Returns null for any level outside the list positions instead of throwing.
        /// </summary>
        public RealPVPRankExcelEntity getRealPVPRankExcelEntity(int level)
        {
            if (level < 0)
            {
                return null;
            }
            else if (level >= GetList.Count)
            {
                return null;
            }
            return GetList[level];
        }

        /// <summary>
        /// level must be a valid list position, since the current row is read without a check. A
        /// win at the top level changes nothing. Example win: level 2, exp 10, next row exp 11,
        /// winSTRKBonus set and streak 1 give exp 12, which exceeds 11, so the result is level 3. A
        /// loss costs exp only when the row has isLoseStar, and at exactly the row's exp only when
        /// isLoseLevel is also set. Dropping below the row's exp drops one level.
        /// </summary>
        public RealPVPRankLevelData updateExp(bool win, int level, int exp, int realPVPWinSTRK)
        {
            RealPVPRankLevelData realPVPRankLevelData = new RealPVPRankLevelData();
            RealPVPRankExcelEntity currentExcelEntity = getRealPVPRankExcelEntity(level);
            if (win)
            {
                var nextRealPVPRankExcelEntity = getRealPVPRankExcelEntity(level + 1);
                if (nextRealPVPRankExcelEntity != null)
                {
                    exp = exp + 1;
                    if (currentExcelEntity.winSTRKBonus && realPVPWinSTRK > 0)
                    {
                        exp = exp + 1;
                    }
                    if (exp > nextRealPVPRankExcelEntity.exp)
                    {
                        level = level + 1;
                    }
                }
            }
            else
            {
                if (currentExcelEntity.isLoseStar)
                {
                    if (exp != currentExcelEntity.exp || currentExcelEntity.isLoseLevel)
                    {
                        exp = exp - 1;
                        if (exp < currentExcelEntity.exp)
                        {
                            level = level - 1;
                        }
                    }
                }
            }
            realPVPRankLevelData.level = level;
            realPVPRankLevelData.currentExp = exp;
            realPVPRankLevelData.excelEntity = getRealPVPRankExcelEntity(level);

            // Rows with updateLevelNeed at or below zero pin exp to one above their threshold, so
            // each update at such a level resets exp to that value.
            if (realPVPRankLevelData.excelEntity.updateLevelNeed <= 0)
            {
                realPVPRankLevelData.currentExp = realPVPRankLevelData.excelEntity.exp + 1;
            }

            return realPVPRankLevelData;
        }

        /// <summary>
        /// A level at or below the first row's level returns the first row. Above the last row, it
        /// returns a new row that is not in the list, one level higher, with exp Int32.MaxValue, a
        /// threshold no int exp can exceed. In between, it looks up by ID using the level. It
        /// returns null when the table is empty.
        /// </summary>
        public RealPVPRankExcelEntity getDataFromLevel(int level)
        {
            RealPVPRankExcelEntity realPVPRankExcelEntity = null;
            if (GetList.Count > 0)
            {
                if (level <= GetList[0].level)
                {
                    realPVPRankExcelEntity = GetList[0];
                }
                else if (level > GetList[GetList.Count - 1].level)
                {
                    realPVPRankExcelEntity = new RealPVPRankExcelEntity();
                    realPVPRankExcelEntity.level = GetList[GetList.Count - 1].level + 1;
                    realPVPRankExcelEntity.exp = Int32.MaxValue;
                }
                else
                {
                    realPVPRankExcelEntity = GetDataByID(level);
                }
            }
            return realPVPRankExcelEntity;
        }
    }
}
