using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 怪物等级管理表
    /// </summary>
    public class MonsterLevelExcelManager : DataWithIDManager<MonsterLevelExcelEntity, int>
    {

    }
}
