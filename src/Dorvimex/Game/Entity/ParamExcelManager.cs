using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 参数配置管理表
    /// </summary>
    public class ParamExcelManager : DataWithIDManager<ParamExcelEntity, string>
    {

    }
}
