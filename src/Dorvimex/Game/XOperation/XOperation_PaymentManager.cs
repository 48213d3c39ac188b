/*
 * Indexes payment rows by operation and then by dayCount in a SortedDictionary, so iterating an
 * operation's days goes in ascending order. For example, days 3, 1 and 7 are visited as 1, 3, 7.
 * Init rebuilds the index after a successful base load, the add and delete overrides keep it in
 * step with m_tbl, and clearing empties both.
 */
using Dorvimex.Core.Data;
using System.Collections.Generic;

namespace Dorvimex.Game.XOperation
{
    public class XOperation_PaymentManager : DataWithIDManager<XOperation_Payment, int>
    {
        public Dictionary<int, SortedDictionary<int, XOperation_Payment>> byOperationTable = new Dictionary<int, SortedDictionary<int, XOperation_Payment>>();

        public static XOperation_PaymentManager Instance = new XOperation_PaymentManager();

        protected override bool Init(bool forceInit = false)
        {
            bool res = base.Init(forceInit);

            if (res)
            {
                byOperationTable.Clear();

                foreach (var kv in m_tbl)
                {
                    if (!byOperationTable.ContainsKey(kv.Value.xOp_key))
                    {
                        byOperationTable.Add(kv.Value.xOp_key, new SortedDictionary<int, XOperation_Payment>());
                    }

                    // The inner key is dayCount, so two rows for the same operation and day leave
                    // only the one seen last.
                    byOperationTable[kv.Value.xOp_key][kv.Value.dayCount] = kv.Value;
                }
            }

            return res;
        }

        public override void clearAllAndSetAsInit()
        {
            base.clearAllAndSetAsInit();
            byOperationTable.Clear();
        }

        public override void AddDataByID(XOperation_Payment value, int id)
        {
            if (!byOperationTable.ContainsKey(value.xOp_key))
            {
                byOperationTable.Add(value.xOp_key, new SortedDictionary<int, XOperation_Payment>());
            }

            byOperationTable[value.xOp_key][value.dayCount] = value;

            base.AddDataByID(value, id);
        }

        public override void DelDataByID(int id)
        {
            if (m_tbl.ContainsKey(id))
            {
                XOperation_Payment data = m_tbl[id];

                if (byOperationTable.ContainsKey(data.xOp_key))
                {
                    // This removes whatever row currently holds that day, which may be a different
                    // row with the same dayCount.
                    byOperationTable[data.xOp_key].Remove(data.dayCount);
                }
            }
            base.DelDataByID(id);
        }
    }

}
