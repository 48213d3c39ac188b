using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 怪物类型管理表
    /// </summary>
    public class MonsterTypeExcelManager : DataWithIDManager<MonsterTypeExcelEntity, int>
    {

    }
}
