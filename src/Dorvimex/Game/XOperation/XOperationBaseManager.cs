/*
 * Singleton manager over the loaded XOperationBase records that filters them by server, type and
 * status. Every query scans GetList in order and evaluates status with no player, so enabled
 * operations that have constraints always count as Working.
 */
using Dorvimex.Core.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

namespace Dorvimex.Game.XOperation
{
    public class XOperationBaseManager : DataWithIDManager<XOperationBase, int>
    {
        /// <summary>
        /// 取得所有有效的 XOP
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public List<XOperationBase> getAllWithStatus(
            DateTime dt,
            HashSet<XOperationStatus> allowStatus,
            int serverId = 0)
        {
            // RivalSeason operations for a matching server are returned whatever their status,
            // even when disabled.
            var rtnList = new List<XOperationBase>();
            foreach (var op in this.GetList)
            {
                // With the default serverId of 0, only operations whose server list is empty or
                // contains 0 pass this check.
                if (op.IsServerInclude(serverId))
                {
                    if (allowStatus.Contains(op.getOperationStatus(dt, null))
                        || op.opeationType == XOpeartionType.RivalSeason) // RS always return
                        rtnList.Add(op);
                }
            }
            return rtnList;
        }

        /// <summary>
        /// Filters on server, enabled flag and type only; the time windows are not checked.
        /// </summary>
        public List<XOperationBase> GetAllByType(XOpeartionType type, int serverId)
        {
            var rtnList = new List<XOperationBase>();
            foreach (var op in this.GetList)
            {
                if (op.IsServerInclude(serverId) && op.isEnable && op.opeationType == type)
                {
                    rtnList.Add(op);
                }
            }
            return rtnList;
        }
        public List<XOperationBase> GetWorkXOPByType(XOpeartionType type, int serverId, DateTime dt)
        {
            var rtnList = new List<XOperationBase>();
            foreach (var op in this.GetList)
            {
                if (op.IsServerInclude(serverId) && op.isEnable && op.opeationType == type && op.getOperationStatus(dt, null) == XOperationStatus.Working)
                {
                    rtnList.Add(op);
                }
            }
            return rtnList;
        }
        /// <summary>
        /// Uses the same filter as GetWorkXOPByType but returns the first match in GetList order,
        /// or null when no operation is Working.
        /// </summary>
        public XOperationBase GetFirstWorkXOPByType(XOpeartionType type, int serverId, DateTime dt)
        {
            foreach (var op in this.GetList)
            {
                if (op.IsServerInclude(serverId) && op.isEnable && op.opeationType == type && op.getOperationStatus(dt, null) == XOperationStatus.Working)
                {
                    return op;
                }
            }
            return null;
        }

        /// <summary>
        /// Singleton instance
        /// </summary>
        public static XOperationBaseManager Instance = new XOperationBaseManager();

    }
}
