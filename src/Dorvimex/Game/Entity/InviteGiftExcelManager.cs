/*
 * Holds the invite gift table and splits it into runs of consecutive rows that share the same
 * first condition gift, comparing gifts by item id and quantity.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// Manager, manage InviteGiftExcelEntity's List and dictionary
    /// </summary>
    public class InviteGiftExcelManager : DataWithIDManager<InviteGiftExcelEntity, int>
    {
        public static InviteGiftExcelManager Instance = new InviteGiftExcelManager();
		public InviteGiftExcelManager(){}
        /// <summary>
        /// Get all group item list
        /// </summary>
        /// <returns></returns>
        public List<List<InviteGiftExcelEntity>> getGroup(){
            // Groups are built in GetList order. A row joins the current group when its first
            // conditionGift matches the previous row's; otherwise the current group is closed and
            // a new one starts. For gifts A, A, B, A the result is [[1,2],[3],[4]], so equal gifts
            // that are not adjacent end up in separate groups.
            List<InviteGiftExcelEntity> items = GetList;
            List<List<InviteGiftExcelEntity>> groups = new List<List<InviteGiftExcelEntity>>();
            List<InviteGiftExcelEntity> list = new List<InviteGiftExcelEntity>();
            for(int i= 0; i < items.Count; i ++){
                if(i == 0){
                    list.Add(items[i]);
                }else {
                    if(isGiftSame(items[i -1].conditionGift[0],items[i].conditionGift[0])){
                        list.Add(items[i]);
                    } else {
                        groups.Add(list);
                        list = new List<InviteGiftExcelEntity>();
                        list.Add(items[i]);
                    }
                }
            }
            // Adds the last open group. With an empty table this is a single empty list, so the
            // returned list always has at least one group.
            groups.Add(list);
            return groups;
        }
        /// <summary>
        /// Check gift itemDBEntity same or not
        /// </summary>
        /// <param name="previous"></param>
        /// <param name="next"></param>
        /// <returns></returns>
        private bool isGiftSame(ItemDBEntity previous,ItemDBEntity next){
            if(previous.itemId != next.itemId){
                return false;
            }
            if(previous.quantity != next.quantity){
                return false;
            }
            return true;
        }
    }
}
