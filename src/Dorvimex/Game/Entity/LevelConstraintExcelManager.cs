/*
 * Keyed store of level constraint rows. GetDataByType turns a SubSystemType into its enum name and
 * uses that name as the string id for the lookup.
 */
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 等级限制管理表
    /// </summary>
    public class LevelConstraintExcelManager: DataWithIDManager<LevelConstraintExcelEntity, string>
    {
        public static LevelConstraintExcelManager Instance = new LevelConstraintExcelManager();
        public LevelConstraintExcelEntity GetDataByType(Dorvimex.Game.Utilities.SubSystemType subSystemType)
        {
            return GetDataByID(subSystemType.ToString());
        }     
    }
}
