using System.Collections.Generic;
using System.IO;
using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Core.Data
{
    /// <summary>
    /// Holds one table: its rows in file order (m_list) and by key (m_tbl). The loader sets
    /// DataStream to the table's bytes, as CSVConverter.DataToBinary wrote them, and calls
    /// Initialize(true). Instance is the last manager made for the table, so a manager class that
    /// declares its own Instance is also the one reached through this base; one that declares none
    /// is reached through the plain manager made here.
    /// </summary>
    public class DataWithIDManager<TData, TKey> where TData : DataWithID<TKey>
    {
        public static DataWithIDManager<TData, TKey> Instance = new DataWithIDManager<TData, TKey>();

        public Stream DataStream;

        protected Dictionary<TKey, TData> m_tbl = new Dictionary<TKey, TData>();
        protected List<TData> m_list = new List<TData>();
        protected bool m_inited;

        public DataWithIDManager()
        {
            Instance = this;
        }

        public List<TData> GetList {
            get { return m_list; }
        }

        public Dictionary<TKey, TData> GetTable {
            get { return m_tbl; }
        }

        public bool Initialize(bool forceInit = false)
        {
            return Init(forceInit);
        }

        /// <summary>
        /// Reads the rows from DataStream (which is closed and dropped); for a repeated key the
        /// last row is the one found by key. Returns false when already initialized and not
        /// forced, or when the stream is missing or unreadable, which leaves the table empty.
        /// </summary>
        protected virtual bool Init(bool forceInit = false)
        {
            if (m_inited && !forceInit) {
                return false;
            }
            var rows = CSVConverter.BinaryToData<TData>(DataStream, CSVConverter.DefaultCryption);
            DataStream = null;
            m_inited = true;
            m_tbl = new Dictionary<TKey, TData>();
            m_list = new List<TData>();
            if (rows == null) {
                return false;
            }
            foreach (var row in rows) {
                m_list.Add(row);
                if (row.ID != null) {
                    m_tbl[row.ID] = row;
                }
            }
            return true;
        }

        /// <summary>
        /// Null when the key is null or absent.
        /// </summary>
        public virtual TData GetDataByID(TKey id)
        {
            TData data;
            if (id == null || !m_tbl.TryGetValue(id, out data)) {
                return null;
            }
            return data;
        }

        /// <summary>
        /// Adds the row under id, replacing the row held under it before (in place in the list).
        /// </summary>
        public virtual void AddDataByID(TData value, TKey id)
        {
            TData old;
            if (m_tbl.TryGetValue(id, out old)) {
                var index = m_list.IndexOf(old);
                if (index >= 0) {
                    m_list[index] = value;
                } else {
                    m_list.Add(value);
                }
            } else {
                m_list.Add(value);
            }
            m_tbl[id] = value;
        }

        public virtual void DelDataByID(TKey id)
        {
            TData old;
            if (m_tbl.TryGetValue(id, out old)) {
                m_tbl.Remove(id);
                m_list.Remove(old);
            }
        }

        /// <summary>
        /// Empties the table and marks it initialized, so that a later unforced Init keeps it
        /// empty until rows are added.
        /// </summary>
        public virtual void clearAllAndSetAsInit()
        {
            m_tbl.Clear();
            m_list.Clear();
            m_inited = true;
        }
    }
}
