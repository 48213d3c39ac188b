/*
 * Holds one row of the language table: an id used as the key, which LanguageExcelManager hands
 * back as a file name, and a displayName column.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 语言表
    /// </summary>
    [ProtoContract]
    public class LanguageExcelEntity : DataWithID<string>
    {
        public override string ID
        {
            get { return id; }
        }

        [ProtoMember(10)]
        [CSVData("id")]
        public string id { get; set; }

        [ProtoMember(20)]
        [CSVData("displayName")]
        public string displayName { get; set; }
    }
}
