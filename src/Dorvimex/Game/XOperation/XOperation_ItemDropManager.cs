/*
 * Adds a per-operation index, byOperationTable, on top of the base table m_tbl. Init rebuilds the
 * index once the base load succeeds. The add and delete overrides update the index before calling
 * the base method, and clearing empties both structures. One operation can hold several drop
 * rules.
 */
using Dorvimex.Core.Data;
using System.Collections.Generic;

namespace Dorvimex.Game.XOperation
{
    public class XOperation_ItemDropManager : DataWithIDManager<XOperation_ItemDrop, int>
    {
        /// <summary>
        /// The key is xOp_key and the value lists every drop rule for that operation, in the order
        /// the rules were added. A list stays in place after its last rule is deleted.
        /// </summary>
        public Dictionary<int, List<XOperation_ItemDrop>> byOperationTable = new Dictionary<int, List<XOperation_ItemDrop>>();

        public static XOperation_ItemDropManager Instance = new XOperation_ItemDropManager();

        protected override bool Init(bool forceInit = false)
        {
            bool res = base.Init(forceInit);

            if (res)
            {
                // The index is cleared before the rebuild, so a forced re-init does not add every
                // row a second time.
                byOperationTable.Clear();

                foreach (var kv in m_tbl)
                {
                    if (!byOperationTable.ContainsKey(kv.Value.xOp_key))
                    {
                        byOperationTable.Add(kv.Value.xOp_key, new List<XOperation_ItemDrop>());
                    }

                    byOperationTable[kv.Value.xOp_key].Add(kv.Value);
                }
            }

            return res;
        }

        public override void clearAllAndSetAsInit()
        {
            base.clearAllAndSetAsInit();
            byOperationTable.Clear();
        }

        public override void AddDataByID(XOperation_ItemDrop value, int id)
        {
            if (!byOperationTable.ContainsKey(value.xOp_key))
            {
                byOperationTable.Add(value.xOp_key, new List<XOperation_ItemDrop>());
            }

            byOperationTable[value.xOp_key].Add(value);

            base.AddDataByID(value, id);
        }

        public override void DelDataByID(int id)
        {
            // The row is read from m_tbl before the base delete, because its xOp_key is needed to
            // find the list to remove it from.
            if (m_tbl.ContainsKey(id))
            {
                XOperation_ItemDrop data = m_tbl[id];

                if (byOperationTable.ContainsKey(data.xOp_key))
                {
                    byOperationTable[data.xOp_key].Remove(data);
                }
            }
            base.DelDataByID(id);
        }
    }
}
