/*
 * Loads fight power rows and keeps a second index by AttributeType, rebuilt after each successful
 * base load.
 */
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 战力属性系数管理表
    /// </summary>
    public class FightPowerExcelManager: DataWithIDManager<FightPowerExcelEntity, int>
    {
        public static FightPowerExcelManager Instance = new FightPowerExcelManager();

        public Dictionary<AttributeType, FightPowerExcelEntity> typeTable = new Dictionary<AttributeType, FightPowerExcelEntity>();

        /// <summary>
        /// typeTable is cleared and refilled only when base.Init succeeds, so a failed load leaves
        /// the previous index in place. When two rows share an attribute type, the first one in
        /// m_list wins.
        /// </summary>
        protected override bool Init(bool forceInit = false)
        {
            bool isSuccess = base.Init(forceInit);
            if (isSuccess)
            {
                typeTable.Clear();
                foreach (FightPowerExcelEntity entity in m_list)
                {
                    if(!typeTable.ContainsKey(entity.attrType))
                        typeTable.Add(entity.attrType, entity);
                }
            }
            return isSuccess;
        }
        /// <summary>
        /// Returns null rather than throwing when no row has that attribute type.
        /// </summary>
        public FightPowerExcelEntity GetDataByID(AttributeType attrType)
        {
            if (typeTable.ContainsKey(attrType))
            {
                return typeTable[attrType];
            }
            else
            {
                return null;
            }
        }
    } 
}
