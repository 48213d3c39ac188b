/*
 * Holds one named configuration value as a pair of strings keyed by paramId; paramValue stays raw
 * text, and converting it is left to whoever reads it.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    /// <summary>
    /// 参数配置表
    /// </summary>
    public class ParamExcelEntity : DataWithID<string>
    {
        public override string ID
        {
            get { return paramId; }
        }

        [ProtoMember(10)]
        [CSVData("paramId")]
        public string paramId { get; set; }

        [ProtoMember(20)]
        [CSVData("paramValue")] 
        public string paramValue { get; set; }
    }
}
