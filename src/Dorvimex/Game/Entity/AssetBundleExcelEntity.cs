/*
 * Maps one row of an asset bundle table onto a protobuf-serializable entity keyed by
 * assetBundleName, converting each CSV column with the translator that its CSVData attribute
 * names.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class AssetBundleExcelEntity : DataWithID<string>
    {
        public override string ID { get { return assetBundleName; } }
        [ProtoMember(10)]
        [CSVData("assetBundleName")]
        public string assetBundleName { get; set; }
        [ProtoMember(20)]
        [CSVData("filePath")]
        public string filePath { get; set; }
        [ProtoMember(30)]
        [CSVData("isCreateAB", Translator = "StringToTFBool")]
        public bool isCreateAB { get; set; }
        /// <summary>
        /// StringToEnumObject is given EnumType so the cell text can be turned into an
        /// AssetBundlePreloadType value; loadABTime below uses the same translator with
        /// LoadABTimeType.
        /// </summary>
        [CSVData("assetBundlePreloadType", Translator = "StringToEnumObject",EnumType = typeof(AssetBundlePreloadType))]
        [ProtoMember(35)]
        public AssetBundlePreloadType assetBundlePreloadType { get; set; }
        [ProtoMember(40)]
        [CSVData("loadABTime", Translator = "StringToEnumObject",EnumType = typeof(LoadABTimeType))]
        public LoadABTimeType loadABTime { get; set; }
        [ProtoMember(50)]
        [CSVData("compressType")]
        public string compressType { get; set; }
    }
}
