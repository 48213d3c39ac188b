/*
 * Holds one row of per-level numbers: class, element and attribute types plus a base value and a
 * per-level increase, read from CSV columns or protobuf members. getValue turns a level into a
 * value on that straight line. HeroSkillExcelEntity fetches this row by its own skill id and
 * inserts getValue into the "{p}" placeholder of its description.
 */
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
using ProtoBuf;

using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 被动技能和进阶属性改变的excel,都从这里面获取.
    /// </summary>
    [ProtoContract]
    public class PassiveHeroSkillExcelEntity : DataWithID<int>
    {

        public override int ID
        {
            get
            {
                return id;
            }
        }

        [ProtoMember(10)]
        [CSVData("id", Translator = "StringToInt")]
        public int id { get; set; }

        /// <summary>
        /// 职业类型
        /// </summary>
        [ProtoMember(20)]
        [CSVData("classType", Translator = "StringToEnumObject", EnumType = typeof(AttributeType))]
        public AttributeType classType { get; set; }

        /// <summary>
        /// 属性类型
        /// </summary>
        [ProtoMember(30)]
        [CSVData("elementType", Translator = "StringToEnumObject", EnumType = typeof(ElementType))]
        public ElementType elementType { get; set; }

        /// <summary>
        /// 属性类型
        /// </summary>
        [ProtoMember(40)]
        [CSVData("attributeType", Translator = "StringToEnumObject", EnumType = typeof(AttributeType))]
        public AttributeType attributeType { get; set; }

        /// <summary>
        /// 基础值
        /// </summary>
        [ProtoMember(50)]
        [CSVData("baseValue", Translator = "StringToFloat")]
        public float baseValue { get; set; }

        /// <summary>
        /// 等级提升值
        /// </summary>
        [ProtoMember(60)]
        [CSVData("levelIncrease", Translator = "StringToFloat")]
        public float levelIncrease { get; set; }

        /// <summary>
        /// 是否永久被动
        /// </summary>
        [ProtoMember(70)]
        [CSVData("isPermanentPassive", Translator = "StringToTFBool")]
        public bool isPermanentPassive
        {
            get;
            set;
        }

        public float getValue(int level)
        {
            // Levels of 0 or below return the base value, the same as level 1.
            if (level <= 0)
            {
                return baseValue;
            }
            // Level 1 yields baseValue, and each further level adds levelIncrease. Example: base
            // 10, increase 2.5 and level 4 give 10 + 3 * 2.5 = 17.5.
            return baseValue + (level - 1) * levelIncrease;
        }
    }

    public class PassiveHeroSkillExcelManager : DataWithIDManager<PassiveHeroSkillExcelEntity, int>
    {
    }
}
