/*
 * Loads monster rows and keeps an extra dictionary of them keyed by id.
 */
using Dorvimex.Core.Data;
using System.Collections.Generic;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 怪物表管理类
    /// </summary>
    public class MonsterExcelManager : DataWithIDManager<MonsterExcelEntity, int>
    {
        public static MonsterExcelManager Instance = new MonsterExcelManager();

        /// <summary>
        /// 怪物ID 为键用于快速查询怪物
        /// </summary>
        public Dictionary<int, MonsterExcelEntity> farQuestMonsterIdTable = new Dictionary<int, MonsterExcelEntity>();

        /// <summary>
        /// After each successful base load the dictionary is cleared and refilled from m_list. If
        /// two rows share an id the first is kept, and a failed load leaves the earlier contents
        /// untouched.
        /// </summary>
        protected override bool Init(bool forceInit = false)
        {
            bool isSuccess = base.Init(forceInit);
            if (isSuccess)
            {
                farQuestMonsterIdTable.Clear();
                foreach (MonsterExcelEntity m in m_list)
                {
                    if (!farQuestMonsterIdTable.ContainsKey(m.id))
                    {
                        farQuestMonsterIdTable.Add(m.id, m);
                    }
                }
            }
            return isSuccess;
        }
    }
}
