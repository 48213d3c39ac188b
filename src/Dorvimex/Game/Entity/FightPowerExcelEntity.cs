/*
 * Rates how much one hero attribute adds to fight power. Each row is keyed by its attribute type
 * and carries a ratio, an optional list of sub-attributes and an icon path. getFightPower reads
 * attribute totals from a HeroTotalAttribute and scales them by the ratio.
 * StringToAttributeTypeList is the translator that the sub-attribute CSV column names for turning
 * its text into that list.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;
using Dorvimex.Core.Data;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 战力系数表
    /// </summary>
    [ProtoContract]
    public class FightPowerExcelEntity: DataWithID<int>
    {
        private static string s_AttributeTypeCategory = "AttributeTypeCategory";

        private static string s_AttributeTypeDescCategory = "AttributeTypeDescCategory";

        /// <summary>
        /// The enum value of attrType is the integer key, so two rows with the same attribute share
        /// one key.
        /// </summary>
        public override int ID
        {
            get { return (int)attrType; }
        }
        /// <summary>
        /// 英雄属性类型
        /// </summary>
        [CSVData("attrType", Translator = "StringToEnumObject", EnumType = typeof(AttributeType))]
        [ProtoMember(10)]
        public AttributeType attrType { get; set; }
        public string getName { get { return Localizer.GetLocalization(s_AttributeTypeCategory, attrType.ToString(), true); } }
        public string getDesc { get { return Localizer.GetLocalization(s_AttributeTypeDescCategory, attrType.ToString(), true); } }
        /// <summary>
        /// 是否使用复数属性
        /// </summary>
        [CSVData("isMultipleSubAttr", Translator = "StringToTFBool")]
        [ProtoMember(20)]
        public bool isMultipleSubAttr { get; set; }
        /// <summary>
        /// 子属性集合      
        /// </summary>
        [CSVData("SubAttributes", Translator = "StringToAttributeTypeList")]
        [ProtoMember(30)]
        public List<AttributeType> SubAttributes { get; set; }
        /// <summary>
        /// 该项属性战力值比例
        /// </summary>
        [ProtoMember(40)]
        [CSVData("ratio", Translator = "StringToFloat")]
        public float ratio { get; set; }

        /// <summary>
        /// 属性图片地址
        /// </summary>
        [CSVData("pic")]
        [ProtoMember(50)]
        public string pic { get; set; }
        /// <summary>
        /// 计算该项属性的战力值
        /// </summary>
        /// <param name="totalAttr"></param>
        /// <returns></returns>
        public float getFightPower(HeroTotalAttribute totalAttr)
        {
            float fightPower = 0;
            // Math.Round with no mode rounds halves to the even number, so a total of 2.5 becomes
            // 2 and 3.5 becomes 4.
            float value = (float)(Math.Round(totalAttr.getSingleAttr(attrType).totalValue));
            float subValue = 0;
            // With sub-attributes on, the factor is the plain average of their totals, and an
            // empty list gives 0 and so a fight power of 0. With them off the factor is 1, so only
            // the main attribute counts.
            if (isMultipleSubAttr)//复数子属性
            {
                if (SubAttributes.Count == 0)
                {
                    subValue = 0;
                }
                else
                {
                    subValue = 0;
                    foreach (AttributeType attr in SubAttributes)
                    {
                        subValue += totalAttr.getSingleAttr(attr).totalValue;
                    }
                    subValue = subValue / (SubAttributes.Count);
                }
            }
            else
            {
                subValue = 1;
            }
            // Example: a main total of 100.4 rounds to 100, sub totals 50 and 30 average to 40,
            // and with ratio 0.5 the result is 100 * 40 * 0.5 = 2000.
            fightPower = value * subValue * ratio;
            return fightPower;
        }
        /// <summary>
        /// Strips line breaks, splits on colons and parses each non-empty piece with Enum.Parse,
        /// which accepts member names or numeric strings. A piece that fails to parse is dropped
        /// without notice, and null or empty input gives an empty list, never null.
        /// </summary>
        public object StringToAttributeTypeList(string str)
        {
            List<AttributeType> attributeTypeList = new List<AttributeType>();
            if (str == null || str == string.Empty)
                return attributeTypeList;
            str = str.Replace("\n", string.Empty);
            str = str.Replace("\r", string.Empty);
            string[] arrays = str.Split(":".ToCharArray());
            for (int i = 0, length = arrays.Length; i < length; i++)
            {
                if (arrays[i].Length > 0)
                {
                    try
                    {
                        AttributeType attr = (AttributeType)(int)Enum.Parse(typeof(AttributeType), arrays[i]);
                        attributeTypeList.Add(attr);
                    }
                    catch (Exception e) { }
                }
            }
            return attributeTypeList;
        }

    }
}
