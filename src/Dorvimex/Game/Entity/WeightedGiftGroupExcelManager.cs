/*
 * Loads weighted gift group rows and indexes them by their string groupId after each successful
 * initialisation, so all rows of one group can be fetched in a single lookup.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
    public class WeightedGiftGroupExcelManager : DataWithIDManager<WeightedGiftGroupExcelEntity, int>
    {
        public static WeightedGiftGroupExcelManager Instance = new WeightedGiftGroupExcelManager();

        /// <summary>
        /// groupId & list
        /// </summary>
        public Dictionary<string, List<WeightedGiftGroupExcelEntity>> groupTable = new Dictionary<string, List<WeightedGiftGroupExcelEntity>>();
        /// <summary>
        /// The group table is filled anew only when base initialisation succeeds; rows keep their
        /// order from GetList within each group.
        /// </summary>
        protected override bool Init(bool forceInit = false)
        {
           bool isInit = base.Init(forceInit);
            if (isInit == true)
            {
                // Clearing first stops a repeated Init from appending the same rows to the groups
                // a second time.
                groupTable.Clear();
                foreach (WeightedGiftGroupExcelEntity entity in GetList)
                {
                    if (!groupTable.ContainsKey(entity.groupId))
                    {
                        groupTable.Add(entity.groupId,new List<WeightedGiftGroupExcelEntity>());
                    }
                    groupTable[entity.groupId].Add(entity);
                }
                
            }
            return isInit;
        }

        /// <summary>
        /// Returns the stored list itself, so a caller's changes show up in the table. An unknown
        /// id gets a new empty list each call.
        /// </summary>
        public List<WeightedGiftGroupExcelEntity> getListByGroupId(string groupId)
        {
            if (groupTable.ContainsKey(groupId))
            {
                return groupTable[groupId];
            }
            else
            {
                return new List<WeightedGiftGroupExcelEntity>();
            }
        }
        
    }


}
