/*
 * Keyed store of forbidden-word rows by their string ID, reached through the static Instance.
 */
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 屏蔽词管理表
    /// </summary>
    public class ForbiddenWordExcelManager : DataWithIDManager<ForbiddenWordExcelEntity, string>
    {
        public static ForbiddenWordExcelManager Instance = new ForbiddenWordExcelManager();
    }
}
