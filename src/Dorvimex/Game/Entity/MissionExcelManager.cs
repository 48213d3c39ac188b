/*
 * Loads mission rows and, after each successful load, groups them by groupId into two indexes: one
 * for Daily missions and one for Normal missions, which the field names call achievements.
 */
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 任务组表
    /// </summary>
    public class MissionExcelManager : DataWithIDManager<MissionExcelEntity, int>
    {

        public static MissionExcelManager Instance = new MissionExcelManager();

        public Dictionary<int, List<MissionExcelEntity>> dictByDailyGroupTable = new Dictionary<int, List<MissionExcelEntity>>();

        public Dictionary<int, List<MissionExcelEntity>> dictByAchievementGroupTable = new Dictionary<int, List<MissionExcelEntity>>();

        /// <summary>
        /// Fresh dictionaries are assigned instead of clearing the old ones, so code still holding
        /// an earlier dictionary keeps seeing the old groups.
        /// </summary>
        protected override bool Init(bool forceInit = false)
        {
            bool isSuccess = base.Init(forceInit);
            if (isSuccess)
            {
                dictByDailyGroupTable = new Dictionary<int, List<MissionExcelEntity>>();
                dictByAchievementGroupTable = new Dictionary<int, List<MissionExcelEntity>>();
                // Within a group, missions keep the order of GetList; rows of any other mission
                // type go into neither index.
                foreach (MissionExcelEntity m in GetList)
                {
                    if (m.missionType == MissionType.Daily)
                    {
                        if (!dictByDailyGroupTable.ContainsKey(m.groupId))
                        {
                            dictByDailyGroupTable.Add(m.groupId, new List<MissionExcelEntity>());
                        }
                        dictByDailyGroupTable[m.groupId].Add(m);
                    }
                    else if (m.missionType == MissionType.Normal)
                    {
                        if (!dictByAchievementGroupTable.ContainsKey(m.groupId))
                        {
                            dictByAchievementGroupTable.Add(m.groupId, new List<MissionExcelEntity>());
                        }
                        dictByAchievementGroupTable[m.groupId].Add(m);
                    }
                }
            }
            return isSuccess;
        }
    }
}
