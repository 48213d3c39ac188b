/*
 * Answers level questions against the player level table: the top player exp, the top hero exp
 * through the hero level table, and the conversion of a total exp into level progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// Manager, manage PlayerLevelExcelEntity's List and dictionary
    /// </summary>
    public class PlayerLevelExcelManager : DataWithIDManager<PlayerLevelExcelEntity, int>
    {
        public static PlayerLevelExcelManager Instance = new PlayerLevelExcelManager();
		public PlayerLevelExcelManager(){}
        /// <summary>
        /// Reads the last row, so the top level must come last; Last() throws on an empty table.
        /// </summary>
        public int getMaximumPlayerExp(){
            return Instance.GetList.Last().totalExp;
        }
        public int getMaximumHeroExp(){
            return getMaximumHeroExp(Instance.GetList.Last().level);
        }
        public int getMaximumHeroExp(int level){
            PlayerLevelExcelEntity playerData = null;
            try {
                // SingleOrDefault throws when several rows share this level. That case and a
                // missing level both return 0.
                playerData = Instance.GetList.SingleOrDefault(item => item.level == level);
            }catch(Exception){
                return 0;
            }
            if(playerData == null){
                return 0;
            }
            HeroLevelExcelEntity heroData = HeroLevelExcelManager.Instance.GetDataByID(playerData.maximumHeroLevel);
            if(heroData != null){
                return heroData.totalExp;
            }else {
                // Used when the hero level named by maximumHeroLevel has no row.
                return HeroLevelExcelManager.Instance.getMaximumExp();
            }
        }
        public PlayerLevelExpData getLevelDataFromExp(int totalExp){
            List<int> expList = GetList.Select(x => x.totalExp).ToList();
            // A miss returns the complement of the insertion point, so ~index - 1 is the highest
            // row at or below totalExp. With totals 0, 100, 250 and 180 exp, index becomes 1,
            // currentExp is 80 and nextLevelExp is 150. Below the first total, index is -1 and
            // only totalExp is set.
            int index = expList.BinarySearch(totalExp);
            if (index < 0){
                index = ~index - 1;
            }
            PlayerLevelExpData playerLevelExpData = new PlayerLevelExpData();
            playerLevelExpData.totalExp = totalExp;
            if(index >= 0) {
                playerLevelExpData.level = GetList[index].level;
                if (index < GetList.Count - 1) {
                    playerLevelExpData.hasNextLevel = true;
                    playerLevelExpData.currentExp = (totalExp - GetList[index].totalExp);
                    playerLevelExpData.nextLevelExp = (GetList[index + 1].totalExp - GetList[index].totalExp);
                    playerLevelExpData.playerLevelData = GetList[index];
                } else {
                    playerLevelExpData.hasNextLevel = false;
                    playerLevelExpData.currentExp = (totalExp - GetList[index].totalExp);
                    playerLevelExpData.nextLevelExp = -1;
                    playerLevelExpData.playerLevelData = GetList[Instance.GetList.Count - 1];
                }
            }
            return playerLevelExpData;
        }
    }
}
