/*
 * A record keyed by its string id column that pairs a LoadingPictureConditionType condition with a
 * picture name, both read from CSV columns or protobuf members. The StringToEnumObject translator
 * converts the condition from text.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class LoadingPictureExcelEntity : DataWithID<string>
    {

        public override string ID
        {
            get
            {
                return id;
            }
        }

        [ProtoMember(10)]
        [CSVData("id")]
        public string id { get; set; }

        [ProtoMember(20)]
        [CSVData("condition", Translator = "StringToEnumObject", EnumType = typeof(LoadingPictureConditionType))]
        public LoadingPictureConditionType condition
        {
            get;
            set;
        }

        [ProtoMember(30)]
        [CSVData("picture")]
        public string picture
        {
            get;
            set;
        }
    }
}
