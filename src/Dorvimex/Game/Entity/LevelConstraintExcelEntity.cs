/*
 * Holds the unlock rule for one subsystem. Each row is keyed by a string id and gives the level it
 * needs and the modes in which it can be entered. Two flags say whether to show a level notice and
 * a pointing-hand guide.
 */
using Dorvimex.Core.Data;

using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    /// <summary>
    /// 等级限制表
    /// </summary>
    public class LevelConstraintExcelEntity : DataWithID<string>
    {
        public static string s_LevelConstraintCategory = "LevelConstraintCategory";

        /// <summary>
        /// LevelConstraintExcelManager looks rows up by the name of a SubSystemType value, so each
        /// id must spell that enum member exactly, including case.
        /// </summary>
        public override string ID
        {
            get { return id; }
        }
        [CSVData("id")]
        [ProtoMember(10)]
        public string id { get; set; }

        /// <summary>
        /// The display name comes from this table's localization category, with id as the key.
        /// </summary>
        public string getName { get { return Localizer.GetLocalization(s_LevelConstraintCategory, id.ToString(), true); } }

        /// <summary>
        /// 解锁等级要求
        /// </summary>
        [CSVData("levelRequire", Translator = "StringToInt")]
        [ProtoMember(20)]
        public int levelRequire { get; set; }

        /// <summary>
        /// 可进入模式
        /// </summary>
        [CSVData("enableMode", Translator = "StringToEnumObject", EnumType = typeof(SubSystemEnableType))]
        [ProtoMember(30)]
        public SubSystemEnableType enableMode { get; set; }

        /// <summary>
        /// 是否是等级提示 
        /// </summary>
        [CSVData("isNotifyEvent", Translator = "StringToTFBool")]
        [ProtoMember(40)]
        public bool isNotifyEvent { get; set; }

        /// <summary>
        /// 是否出现小手指引
        /// </summary>
        [CSVData("isDisplayGuide", Translator = "StringToTFBool")]
        [ProtoMember(50)]
        public bool isDisplayGuide { get; set; }
    }
}
