/*
 * Describes one loading picture group row, read from CSV and serialized by protobuf-net. It holds
 * the group id, the selection type, and an ordered list of loading picture ids; Priority groups
 * depend on that order.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class LoadingPictureGroupExcelEntity: DataWithID<string>
    {
        public override string ID { get { return id; } }

        [ProtoMember(10)]
        [CSVData("id")]
        public string id { get; set; }

        [ProtoMember(20)]
        [CSVData("type", Translator = "StringToEnumObject", EnumType = typeof(LoadingPictureGroupType))]
        public LoadingPictureGroupType type { get; set; }

        [ProtoMember(30)]
        [CSVData("pictureIndexList", Translator = "StringToStringList")]
        public List<string> pictureIndexList { get; set; }

    }
}
