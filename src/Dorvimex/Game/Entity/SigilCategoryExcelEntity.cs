/*
 * Describes one sigil category keyed by id: an attribute and a total effect value spread over
 * needCount sigils. Its helpers build the per-sigil attribute, a localized description and a
 * filter key.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;
using Dorvimex.SevenSouls.Utilities.Localization;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Utilities;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class SigilCategoryExcelEntity : DataWithID<string>
    {
        public override string ID { get { return id; } }
        private static string s_SigilCategoryNameCategory = "SigilCategoryName";

        [CSVData("id")]
        [ProtoMember(10)]
        public string id { get; set; }

        public string getName{
            get{
                // The name is looked up in the SigilCategoryName localization category, with the
                // id as the key.
                return Localizer.GetLocalization(s_SigilCategoryNameCategory, id.ToString());
            }
        }

        [ProtoMember(20)]
        [CSVData("effectAttribute", Translator = "StringToEnumObject",EnumType = typeof(AttributeType))]
        public AttributeType effectAttribute { get; set; }

        [CSVData("effectValue", Translator = "StringToFloat")]
        [ProtoMember(30)]
        public float effectValue { get; set; }

        [ProtoMember(40)]
        [CSVData("needCount", Translator = "StringToInt")]
        public int needCount { get; set; }

        [CSVData("sellRate", Translator = "StringToFloat")]
        [ProtoMember(50)]
        public float sellRate { get; set; }

        [CSVData("sigilPic")]
        [ProtoMember(60)]
        public string sigilPic{ get; set; }

        /// <summary>
        /// 返回刻印效果的属性
        /// </summary>
        /// <returns></returns>
        public HeroSingleAttribute GetAttribute(bool autoConvertBaseType = true)
        {
            HeroSingleAttribute ret = new HeroSingleAttribute();
            // The stored effect is divided by needCount, so effectValue 0.06 with needCount 3
            // gives 0.02 for each sigil.
            ret.SetSigilValueByAttributeType(effectAttribute, effectValue/needCount, autoConvertBaseType);
            return ret;
        }

        //获取描述信息，例如：攻击力 +2%
        public string GetString()
        {
            FightPowerExcelEntity fightPowerExcelEntity = FightPowerExcelManager.Instance
                                                          .GetDataByID(effectAttribute);
            // Shows the whole effectValue as a percentage with one decimal, after the attribute's
            // name from the fight power table; 0.025 becomes +2.5%.
            return fightPowerExcelEntity.getName + " +" + (effectValue*100f).ToString("F1") + "%";
        }

        /// <summary>
        /// NotMapped keeps this computed key out of Entity Framework's mapping. For id 7 it yields
        /// category_7.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string GetFilterString
        {
            get
            {
                return "category_" + id;
            }
        }
    }
}
