/*
 * Converts a diamond total into VIP level progress by binary search over the levels' cumulative
 * totalDiamond. It also reports whether any VIP gift can currently be bought by running the buy
 * check for each level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// Manager, manage VIPExcelEntity's List and dictionary
    /// </summary>
    public class VIPExcelManager : DataWithIDManager<VIPExcelEntity, int>
    {
        public static VIPExcelManager Instance = new VIPExcelManager();
		public VIPExcelManager(){}
        public VIPLevelData getLevelDataFromDiamonds(int totalDiamond)
        {
            List<int> diamondList = GetList.Select(x => x.totalDiamond).ToList();
            // Same search as the player level table. With totals 0, 100, 500 and 300 diamonds,
            // ~index - 1 picks index 1, giving currentExp 200 and nextLevelExp 400. Below the
            // first total, the default level is returned.
            int index = diamondList.BinarySearch(totalDiamond);
            if(index < 0){
                index = ~index - 1;
            }
            VIPLevelData vipLevelData = new VIPLevelData();
            vipLevelData.totalExp = totalDiamond;
            if(index >= 0) {
                vipLevelData.level = GetList[index].level;
                if (index < GetList.Count - 1) {
                    vipLevelData.hasNextLevel = true;
                    vipLevelData.currentExp = (totalDiamond - GetList[index].totalDiamond);
                    vipLevelData.nextLevelExp = (GetList[index + 1].totalDiamond - GetList[index].totalDiamond);
                    vipLevelData.vipExcelData = GetList[index];
                } else {
                    vipLevelData.hasNextLevel = false;
                    // At the top level both currentExp and nextLevelExp are -1, unlike the player
                    // level version, which still reports exp past the last row.
                    vipLevelData.currentExp = (-1);
                    vipLevelData.nextLevelExp = (-1);
                    vipLevelData.vipExcelData = GetList[Instance.GetList.Count - 1];
                }
            }
            return vipLevelData;
        }
        public bool checkHasVIPGiftCanGet(PlayerData player){
            // Stops at the first level whose BuyVIPGiftGOP check reports general success. An empty
            // table, or a table with no passing level, returns false.
            foreach(VIPExcelEntity entity in m_list){
                BuyVIPGiftGOP gop = new BuyVIPGiftGOP(entity.level);
                GameOPResultCode result = gop.check(player);
                if(result.IsGeneralSuccsess()){
                    return true;
                }
            }
            return false;
        }
    }
}
