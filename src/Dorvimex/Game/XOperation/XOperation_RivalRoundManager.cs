/*
 * Indexes rival rounds by rivalSeason_key, not by operation, and then by each round's primary key.
 * Init rebuilds the index after a successful base load. The add and delete overrides update it
 * before calling the base method, and clearing empties it together with m_tbl.
 */
using Dorvimex.Core.Data;
using System.Collections.Generic;

namespace Dorvimex.Game.XOperation
{
    public class XOperation_RivalRoundManager : DataWithIDManager<XOperation_RivalRound, int>
    {
        /// <summary>
        /// The outer key is the season key and the inner key is the round's key, so each season
        /// lists its rounds without duplicates.
        /// </summary>
        public Dictionary<int, Dictionary<int, XOperation_RivalRound>> byOperationTable = new Dictionary<int, Dictionary<int, XOperation_RivalRound>>();

        public static XOperation_RivalRoundManager Instance = new XOperation_RivalRoundManager();

        protected override bool Init(bool forceInit = false)
        {
            bool res = base.Init(forceInit);

            if (res)
            {
                // The index is cleared before the rebuild, so a forced re-init does not keep
                // rounds from an earlier load.
                byOperationTable.Clear();

                foreach (var kv in m_tbl)
                {
                    if (!byOperationTable.ContainsKey(kv.Value.rivalSeason_key))
                    {
                        byOperationTable.Add(kv.Value.rivalSeason_key, new Dictionary<int, XOperation_RivalRound>());
                    }

                    // Storing a round again under the same season and key replaces the earlier
                    // entry.
                    byOperationTable[kv.Value.rivalSeason_key][kv.Value.key] = kv.Value;
                }
            }

            return res;
        }

        public override void clearAllAndSetAsInit()
        {
            base.clearAllAndSetAsInit();
            byOperationTable.Clear();
        }

        public override void AddDataByID(XOperation_RivalRound value, int id)
        {
            if (!byOperationTable.ContainsKey(value.rivalSeason_key))
            {
                byOperationTable.Add(value.rivalSeason_key, new Dictionary<int, XOperation_RivalRound>());
            }

            byOperationTable[value.rivalSeason_key][value.key] = value;

            base.AddDataByID(value, id);
        }

        public override void DelDataByID(int id)
        {
            if (m_tbl.ContainsKey(id))
            {
                // The row is read before the base delete, because its season key is needed to find
                // the inner dictionary.
                XOperation_RivalRound data = m_tbl[id];

                if (byOperationTable.ContainsKey(data.rivalSeason_key))
                {
                    // The inner dictionary is keyed by key, so removing by id matches only when
                    // the round was stored under its key.
                    byOperationTable[data.rivalSeason_key].Remove(id);
                }
            }
            base.DelDataByID(id);
        }
    }

}
