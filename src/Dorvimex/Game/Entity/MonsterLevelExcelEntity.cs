/*
 * Holds one row of the monster level table, keyed by level, with two float coefficients read from
 * CSV: a general level coefficient and one for hit points.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 怪物等级表
    /// </summary>
    [ProtoContract]
    public class MonsterLevelExcelEntity : DataWithID<int>
    {
        public override int ID
        {
            get { return level; }
        }

        [ProtoMember(10)]
        [CSVData("level", Translator = "StringToInt")]
        public int level { get; set; }

        [ProtoMember(20)]
        [CSVData("monsterLevelCoeff", Translator = "StringToFloat")]
        public float monsterLevelCoeff { get; set; }

        [ProtoMember(30)]
        [CSVData("hpCoeff", Translator = "StringToFloat")]
        public float hpCoeff { get; set; }
    }
}
