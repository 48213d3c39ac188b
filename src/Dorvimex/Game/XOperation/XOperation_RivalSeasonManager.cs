/*
 * Extends the keyed table of rival seasons with a second index, from an event generator key to its
 * season. The base manager's load, clear, add and delete paths are overridden so that
 * byOperationTable changes alongside m_tbl.
 */
using Dorvimex.Core.Data;
using System.Collections.Generic;

namespace Dorvimex.Game.XOperation
{
    /// <summary>
    /// Seasons by key, and by the key of the generator of their event (one season per event; a
    /// later one replaces the earlier).
    /// </summary>
    public class XOperation_RivalSeasonManager
        : DataWithIDManager<XOperation_RivalSeason, int>
    {
        public Dictionary<int, XOperation_RivalSeason> byOperationTable
            = new Dictionary<int, XOperation_RivalSeason>();
        public static XOperation_RivalSeasonManager Instance
            = new XOperation_RivalSeasonManager();

        protected override bool Init( bool forceInit = false ) {
            bool ok = base.Init(forceInit );
            if( ok ) {
                byOperationTable.Clear();
                foreach( var db in m_tbl ) {
                    // Seasons that share an xOp_key overwrite one another, so the last one
                    // enumerated wins.
                    byOperationTable[db.Value.xOp_key] = db.Value;
                }
            }
            return ok;
        }

        public override void clearAllAndSetAsInit() {
            base.clearAllAndSetAsInit();
            byOperationTable.Clear();
        }

        public override void AddDataByID( XOperation_RivalSeason value, int id ) {
            byOperationTable[value.xOp_key] = value;
            base.AddDataByID(value, id);
        }

        public override void DelDataByID( int id ) {
            // The season is read before the base call removes it, because its xOp_key is needed to
            // find the index entry.
            if( m_tbl.ContainsKey(id) == true ) {
                byOperationTable.Remove(m_tbl[id].xOp_key);
            }
            base.DelDataByID(id);
        }
    }
}
