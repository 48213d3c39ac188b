/*
 * One wave-set row: an id, the display type and count, a list of StageWaveEntry built from a CSV
 * cell, an intro flag and an intro prefab name. Copy makes new entry objects, so setting levels on
 * the copy with SetBaseLevel leaves the source row's entries unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Game.Entity
{
    [ProtoBuf.ProtoContract]
    public class StageWaveExcelEntity : DataWithID<int>
    {
        public override int ID
        {
            get { return id; }
        }

        [CSVData("id", Translator = "StringToInt")]
        [ProtoBuf.ProtoMember(10)]
        public int id { get; set; }

        [ProtoBuf.ProtoMember(20)]
        [CSVData("displayWaveType", Translator = "StringToEnumObject", EnumType = typeof(DisplayWaveType))]
        public DisplayWaveType displayWaveType { get; set; }

        [ProtoBuf.ProtoMember(30)]
        [CSVData("displayWaveCount", Translator = "StringToInt")]
        public int displayWaveCount { get; set; }

        [CSVData("stageWaveData", Translator = "StringToStageWaveList")]
        [ProtoBuf.ProtoMember(40)]
        public List<StageWaveEntry> stageWaveData { get; set; }

        [CSVData("isIntro", Translator = "StringToTFBool")]
        [ProtoBuf.ProtoMember(50)]
        public bool isIntro { get; set; }

        [ProtoBuf.ProtoMember(60)]
        [CSVData("introPrefab")]
        public string introPrefab { get; set; }

        /// <summary>
        /// Each inner string list becomes one entry. An entry is kept even if none of its tokens
        /// parsed, in which case it keeps its default values.
        /// </summary>
        public object StringToStageWaveList(string str)
        {
            List<StageWaveEntry> nodes = new List<StageWaveEntry>();

            List<StringList> rawList = (List<StringList>)StringToListOfStringList(str);
            foreach (var item in rawList)
            {
                StageWaveEntry _entry = new StageWaveEntry(item);
                nodes.Add(_entry);
            }

            return nodes;
        }

        /// <summary>
        /// Copies each entry into a new StageWaveEntry. The source's stageWaveData must be
        /// non-null.
        /// </summary>
        public void Copy(StageWaveExcelEntity excel)
        {
            this.id = excel.id;
            this.displayWaveCount = excel.displayWaveCount;
            this.displayWaveType = excel.displayWaveType;
            this.stageWaveData = new List<StageWaveEntry>();
            foreach (var item in excel.stageWaveData)
            {
                StageWaveEntry entry = new StageWaveEntry();
                entry.Copy(item);
                this.stageWaveData.Add(entry);
            }
            this.introPrefab = excel.introPrefab;
            this.isIntro = excel.isIntro;
        }

        /// <summary>
        /// Sets realLevel to levelOffset plus baseLevel on every entry, replacing earlier values.
        /// Example: offset -1 with base 10 gives 9.
        /// </summary>
        public void SetBaseLevel(int baseLevel)
        {
            foreach (var item in this.stageWaveData)
            {
                item.realLevel = item.levelOffset + baseLevel;
            }
        }
    }

    public class StageWaveExcelManager : DataWithIDManager<StageWaveExcelEntity, int>
    {
        public StageWaveExcelManager()
        {

        }
    }
}
