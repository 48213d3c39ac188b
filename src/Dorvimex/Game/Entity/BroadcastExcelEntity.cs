/*
 * Holds one row of the system broadcast table: a string id used as the key, an integer condition
 * and the text to broadcast. Each value is read from CSV by column name and serialized by
 * protobuf-net under its member number.
 */
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 系统广播表
    /// </summary>
    [ProtoContract]
    public class BroadcastExcelEntity: DataWithID<string>
    {
        /// <summary>
        /// The id column doubles as the key the table manager looks rows up by.
        /// </summary>
        public override string ID
        {
            get { return id; }
        }

        /// <summary>
        /// 广播编号，不同的编号确定系统
        /// </summary>
        [ProtoMember(10)]
        [CSVData("ID")]
        public string id { get; set; }
        /// <summary>
        /// 整形数据 ，注意是石头的个数 还是 连级数
        /// </summary>
        [ProtoMember(20)]
        [CSVData("IntegerCondition", Translator = "StringToInt")]
        public int integerCondition { get; set; }
        /// <summary>
        /// 广播文字内容
        /// </summary>
        [ProtoMember(30)]
        [CSVData("BroadcastString")]
        public string broadcastString { get; set; }
    }
}
