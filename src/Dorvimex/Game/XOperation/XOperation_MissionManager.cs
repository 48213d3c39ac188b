/*
 * Keeps a two-level index, from xOp_key to each mission row keyed by its primary key, alongside
 * m_tbl. Init rebuilds the index after a successful base load, and the add and delete overrides
 * update it before calling the base method. Clearing empties both structures.
 */
using Dorvimex.Core.Data;
using System.Collections.Generic;

namespace Dorvimex.Game.XOperation
{
    public class XOperation_MissionManager : DataWithIDManager<XOperation_Mission, int>
    {
        /// <summary>
        /// The outer key is xOp_key, and the inner dictionary maps each row's key to the row.
        /// </summary>
        public Dictionary<int, Dictionary<int, XOperation_Mission>> byOperationTable = new Dictionary<int, Dictionary<int, XOperation_Mission>>();

        public static XOperation_MissionManager Instance = new XOperation_MissionManager();

        protected override bool Init(bool forceInit = false)
        {
            bool res = base.Init(forceInit);

            if (res)
            {
                // The index is cleared first, so a forced re-init does not leave stale rows
                // behind.
                byOperationTable.Clear();

                foreach (var kv in m_tbl)
                {
                    if (!byOperationTable.ContainsKey(kv.Value.xOp_key))
                    {
                        byOperationTable.Add(kv.Value.xOp_key, new Dictionary<int, XOperation_Mission>());
                    }

                    // The inner key is the row's own key, so storing the same row again replaces
                    // it instead of adding a second entry.
                    byOperationTable[kv.Value.xOp_key][kv.Value.key] = kv.Value;
                }
            }

            return res;
        }

        public override void clearAllAndSetAsInit()
        {
            base.clearAllAndSetAsInit();
            byOperationTable.Clear();
        }

        public override void AddDataByID(XOperation_Mission value, int id)
        {
            if (!byOperationTable.ContainsKey(value.xOp_key))
            {
                byOperationTable.Add(value.xOp_key, new Dictionary<int, XOperation_Mission>());
            }

            byOperationTable[value.xOp_key][value.key] = value;

            base.AddDataByID(value, id);
        }

        public override void DelDataByID(int id)
        {
            if (m_tbl.ContainsKey(id))
            {
                XOperation_Mission data = m_tbl[id];

                if (byOperationTable.ContainsKey(data.xOp_key))
                {
                    // The inner dictionary is keyed by key, so removing by id matches only when
                    // the row was stored in m_tbl under its key, as ID does.
                    byOperationTable[data.xOp_key].Remove(id);
                }
            }
            base.DelDataByID(id);
        }
    }

}
