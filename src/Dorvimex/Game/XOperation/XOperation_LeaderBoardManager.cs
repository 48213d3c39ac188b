/*
 * Keeps a one-to-one index from xOp_key to a leaderboard row, alongside m_tbl. Init rebuilds the
 * index after a successful base load, and the add and delete overrides keep it in step with m_tbl.
 */
using Dorvimex.Core.Data;
using System.Collections.Generic;

namespace Dorvimex.Game.XOperation
{
    public class XOperation_LeaderBoardManager : DataWithIDManager<XOperation_LeaderBoard, int>
    {
        public Dictionary<int, XOperation_LeaderBoard> byOperationTable = new Dictionary<int, XOperation_LeaderBoard>();

        public static XOperation_LeaderBoardManager Instance = new XOperation_LeaderBoardManager();

        protected override bool Init(bool forceInit = false)
        {
            bool res = base.Init(forceInit);

            if (res)
            {
                byOperationTable.Clear();

                foreach (var kv in m_tbl)
                {
                    // Assignment overwrites earlier entries. If rows 1 and 2 both have xOp_key 9,
                    // the index holds whichever row m_tbl lists last.
                    byOperationTable[kv.Value.xOp_key] = kv.Value;
                }
            }

            return res;
        }

        public override void clearAllAndSetAsInit()
        {
            base.clearAllAndSetAsInit();
            byOperationTable.Clear();
        }

        public override void AddDataByID(XOperation_LeaderBoard value, int id)
        {
            // A new row replaces any row already held for the same operation.
            byOperationTable[value.xOp_key] = value;

            base.AddDataByID(value, id);
        }

        public override void DelDataByID(int id)
        {
            if (m_tbl.ContainsKey(id))
            {
                XOperation_LeaderBoard data = m_tbl[id];

                if (byOperationTable.ContainsKey(data.xOp_key))
                {
                    // This removes the operation's entry whichever row it currently points to,
                    // including one added later with a different key.
                    byOperationTable.Remove(data.xOp_key);
                }
            }
            base.DelDataByID(id);
        }
    }

}
