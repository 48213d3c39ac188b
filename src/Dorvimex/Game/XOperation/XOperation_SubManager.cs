/*
 * Keeps sub event rows by key and, beside the base table, a two-level index: first the generator
 * key of the holding event, then the row's own key. Load, clear, add and delete are overridden so
 * that both stay in step. Loading rebuilds the index from m_tbl, and only after the base load
 * succeeds.
 */
using Dorvimex.Core.Data;
using System.Collections.Generic;

namespace Dorvimex.Game.XOperation
{
    /// <summary>
    /// Sub events grouped by the generator key of the event holding them, each group by key.
    /// </summary>
    public class XOperation_SubManager : DataWithIDManager<XOperation_Sub, int>
    {
        public static XOperation_SubManager Instance = new XOperation_SubManager();

        public Dictionary<int, Dictionary<int, XOperation_Sub>> byOperationTable = new Dictionary<int, Dictionary<int, XOperation_Sub>>();

        protected override bool Init(bool forceInit = false)
        {
            bool result = base.Init(forceInit);
            if(result){
                byOperationTable.Clear();
                foreach(KeyValuePair<int, XOperation_Sub> pair in m_tbl){
                    addToOperation(pair.Value);
                }
            }
            return result;
        }

        public override void clearAllAndSetAsInit()
        {
            base.clearAllAndSetAsInit();
            byOperationTable.Clear();
        }

        public override void AddDataByID(XOperation_Sub value, int id)
        {
            addToOperation(value);
            base.AddDataByID(value, id);
        }

        public override void DelDataByID(int id)
        {
            if(m_tbl.ContainsKey(id)) {
                XOperation_Sub tmp = m_tbl[id];
                // Removing the last sub of an event leaves an empty inner dictionary under that
                // event's key rather than removing the group.
                if(byOperationTable.ContainsKey(tmp.xOp_key)){
                    byOperationTable[tmp.xOp_key].Remove(tmp.key);
                }
            }
            base.DelDataByID(id);
        }

        void addToOperation(XOperation_Sub value)
        {
            // The first sub of an event creates its group; a later row with the same key replaces
            // the earlier one in that group.
            if(!byOperationTable.ContainsKey(value.xOp_key)) {
                byOperationTable.Add(value.xOp_key, new Dictionary<int, XOperation_Sub>());
            }
            byOperationTable[value.xOp_key][value.key] = value;
        }
    }
}
