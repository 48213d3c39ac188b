/*
 * Keyed store of broadcast rows by their string id, reached through the static Instance.
 */
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 系统广播管理表
    /// </summary>
    public class BroadcastExcelManager : DataWithIDManager<BroadcastExcelEntity, string>
    {
        public static BroadcastExcelManager Instance = new BroadcastExcelManager();
    }
}
