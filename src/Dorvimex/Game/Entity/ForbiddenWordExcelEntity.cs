/*
 * Holds one row of the forbidden-word table; its single ID column is both the stored text and the
 * lookup key.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    /// <summary>
    /// 屏蔽词表
    /// </summary>
    public class ForbiddenWordExcelEntity : DataWithID<string>
    {
        public override string ID
        {
            get { return id; }
        }
        [CSVData("ID")]
        [ProtoMember(10)]
        public string id { get; set; }
    }
}
