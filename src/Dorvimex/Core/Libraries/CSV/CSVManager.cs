/*
 * Opens a named file as UTF-8 text and builds a CSVFile from it through the one shared instance;
 * the reader is closed once the table is built.
 */
using System.IO;
using System.Text;

namespace Dorvimex.Core.Libraries.CSV
{
    /// <summary>
    /// Opens CSV tables (UTF-8) from files.
    /// </summary>
    public class CSVManager
    {
        public static readonly CSVManager Instance = new CSVManager();

        private CSVManager() { }

        public CSVFile OpenFile(string fileName)
        {
            using (var reader = new StreamReader(fileName, Encoding.UTF8)) {
                return new CSVFile(reader);
            }
        }
    }
}
