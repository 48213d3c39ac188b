using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Dorvimex.Core.Libraries.CSV
{
    /// <summary>
    /// One CSV table held in memory: the first line names the columns, each further line is a row.
    /// A field may be quoted with '"' to hold commas, line breaks or doubled quotes; blank lines
    /// are skipped.
    /// </summary>
    public class CSVFile
    {
        private readonly List<string> m_headers = new List<string>();
        private readonly Dictionary<string, int> m_columns = new Dictionary<string, int>();
        private readonly List<List<string>> m_rows = new List<List<string>>();

        public CSVFile(TextReader reader)
        {
            var records = Parse(reader.ReadToEnd());
            if (records.Count == 0) {
                return;
            }
            m_headers.AddRange(records[0]);
            for (int i = 0; i < m_headers.Count; i++) {
                // A repeated column name is read from its first column.
                if (!m_columns.ContainsKey(m_headers[i])) {
                    m_columns.Add(m_headers[i], i);
                }
            }
            m_rows.AddRange(records.GetRange(1, records.Count - 1));
        }

        /// <summary>
        /// The column names in file order; a copy, so the caller may change it freely.
        /// </summary>
        public List<string> Headers {
            get { return new List<string>(m_headers); }
        }

        public int Rows {
            get { return m_rows.Count; }
        }

        /// <summary>
        /// The cell of a row under a column; empty when the column is unknown or the row is short.
        /// </summary>
        public string GetGrid(int row, string column)
        {
            int index;
            if (!m_columns.TryGetValue(column, out index) || index >= m_rows[row].Count) {
                return string.Empty;
            }
            return m_rows[row][index];
        }

        private static List<List<string>> Parse(string text)
        {
            var records = new List<List<string>>();
            var record = new List<string>();
            var field = new StringBuilder();
            bool quoted = false, fieldStarted = false;
            for (int i = 0; i < text.Length; i++) {
                char c = text[i];
                if (quoted) {
                    if (c == '"' && i + 1 < text.Length && text[i + 1] == '"') {
                        field.Append('"');
                        i++;
                    } else if (c == '"') {
                        quoted = false;
                    } else {
                        field.Append(c);
                    }
                } else if (c == '"') {
                    quoted = true;
                    fieldStarted = true;
                } else if (c == ',') {
                    record.Add(field.ToString());
                    field.Length = 0;
                    fieldStarted = true;
                } else if (c == '\n' || c == '\r') {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') {
                        i++;
                    }
                    EndRecord(records, ref record, field, ref fieldStarted);
                } else {
                    field.Append(c);
                    fieldStarted = true;
                }
            }
            EndRecord(records, ref record, field, ref fieldStarted);
            return records;
        }

        private static void EndRecord(List<List<string>> records, ref List<string> record, StringBuilder field, ref bool fieldStarted)
        {
            if (fieldStarted || record.Count > 0) {
                record.Add(field.ToString());
                records.Add(record);
            }
            record = new List<string>();
            field.Length = 0;
            fieldStarted = false;
        }
    }
}
