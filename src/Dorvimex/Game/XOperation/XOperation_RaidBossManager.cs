/*
 * Manages raid boss rows loaded through DataWithIDManager and keeps a second index from xOp_key to
 * the row. The index is rebuilt after each successful Init, emptied together with the base data,
 * and updated on every add and delete.
 */
using System.ComponentModel.DataAnnotations;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using UnityEngine;

namespace Dorvimex.Game.XOperation
{
    public class XOperation_RaidBossManager
        : DataWithIDManager<XOperation_RaidBoss, int>
    {
        /// <summary>
        /// Holds one raid boss per xOp_key; when rows share a key, the last one written replaces
        /// the earlier ones.
        /// </summary>
        public Dictionary<int, XOperation_RaidBoss> byOperationTable
            = new Dictionary<int, XOperation_RaidBoss>();
        public static XOperation_RaidBossManager Instance
            = new XOperation_RaidBossManager();

        protected override bool Init( bool forceInit = false ) {
            bool ok = base.Init(forceInit );
            if( ok ) {
                byOperationTable.Clear();
                foreach( var db in m_tbl ) {
                    byOperationTable[db.Value.xOp_key] = db.Value;
                }
            }
            return ok;
        }

        public override void clearAllAndSetAsInit() {
            base.clearAllAndSetAsInit();
            byOperationTable.Clear();
        }

        public override void AddDataByID( XOperation_RaidBoss value, int id ) {
            byOperationTable[value.xOp_key] = value;
            base.AddDataByID(value, id);
        }
        public override void DelDataByID( int id ) {
            // The row is looked up before the base delete so its xOp_key is still available for
            // removing it from the index.
            if( m_tbl.ContainsKey(id) == true ) {
                XOperation_RaidBoss raidboss = m_tbl[id];
                if( byOperationTable.ContainsKey(raidboss.xOp_key) == true ) {
                    byOperationTable.Remove(raidboss.xOp_key);
                }
            }
            base.DelDataByID(id);
        }
    }
}
