/*
 * Describes a hero skill row read from CSV columns or protobuf members and resolves its
 * level-dependent text and numbers from other tables. Name, description and gem buff text come
 * from Localizer, keyed by the skill id or by gemBuffType. Per-level numbers come from
 * HeroSkillParamsExcelManager, where skillParams, skillGoldParam and skillLvLimitParam are
 * parameter IDs whose rows map a skill level to a paramValue. Passive skills also read a
 * PassiveHeroSkillExcelEntity with the same id. getDescriptionWithLevel combines both sources into
 * one string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;

using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class HeroSkillExcelEntity : DataWithID<int>
    {
        /// <summary>
        /// Carries no ProtoMember attribute, so protobuf-net does not serialize it with the rest of
        /// the row.
        /// </summary>
        public float chantinTime;

        /// <summary>
        /// Cache behind passiveExcel. It stays null for non-passive skills and when no passive row
        /// has this id.
        /// </summary>
        private PassiveHeroSkillExcelEntity _passiveExcel;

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

        static string s_HeroSkillNameCategory = "HeroSkillNameCategory";
        static string s_HeroSkillDescCategory = "HeroSkillDescCategory";

        public string getName
        {
            get
            {
                return Localizer.GetLocalization(s_HeroSkillNameCategory, id.ToString(), true);
            }
        }

        public string getDescription
        {
            get
            {
                return Localizer.GetLocalization(s_HeroSkillDescCategory, id.ToString(), true);
            }
        }

        /// <summary>
        /// Replaces each "{paramID}" placeholder in the localized description with the absolute
        /// value of that parameter at the given level. Example: the text "Deal {1001} damage" with
        /// parameter 1001 at -120 becomes "Deal 120 damage".
        /// </summary>
        public string getDescriptionWithLevel(int level)
        {
            var content = getDescription;
            var table = getSkillParamsTable(level);

            foreach (var pair in table)
            {
                content = content.Replace("{" + pair.Key.ToString() + "}", Math.Abs(pair.Value).ToString());
            }

            // passiveExcel is non-null only for passive skills with a matching passive row, so
            // otherwise "{p}" stays in the text.
            if (isPassive&&passiveExcel!=null)
            {
                var value = passiveExcel.getValue(level);
                content = content.Replace("{p}", value.ToString());
            }

            return content;
        }

        /// <summary>
        /// 技能在代码中的函数名称
        /// </summary>
        [ProtoMember(15)]
        [CSVData("skillFunctionName")]
        public string skillFunctionName { get; set; }

        /// <summary>
        /// 技能图标名
        /// </summary>
        [ProtoMember(18)]
        [CSVData("skillIcon")]
        public string skillIcon { get; set; }

        /// <summary>
        /// 是否被动技能
        /// </summary>
        [ProtoMember(22)]
        [CSVData("isPassive", Translator = "StringToTFBool")]
        public bool isPassive { get; set; }

        /// <summary>
        /// 解锁需要的阶级
        /// </summary>
        [ProtoMember(26)]
        [CSVData("unlockRank", Translator = "StringToInt")]
        public int unlockRank { get; set; }

        /// <summary>
        /// 战力
        /// </summary>
        [ProtoMember(28)]
        [CSVData("fightPower", Translator = "StringToFloat")]
        public float fightPower { get; set; }

        /// <summary>
        /// 技能最大等级计算的参数ID
        /// </summary>
        [ProtoMember(30)]
        [CSVData("maxLevelFunc", Translator = "StringToInt")]
        public int maxLevelFunc { get; set; }

        /// <summary>
        /// 技能升级需要的材料
        /// </summary>
        [ProtoMember(32)]
        [CSVData("levelUpCostItem", Translator = "StringToInt")]
        public int levelUpCostItem { get; set; }

        /// <summary>
        /// 升级金币参数
        /// </summary>
        [ProtoMember(35)]
        [CSVData("skillGoldParam", Translator = "StringToInt")]
        public int skillGoldParam { get; set; }

        [ProtoMember(40)]
        [CSVData("skillParams", Translator = "StringToIntList")]
        public List<int> skillParams { get; set; }

        /// <summary>
        /// Parameter ID whose rows give, for each skill level, the hero level that allows it. Read
        /// by getMaxLevel and getLvLimitValue.
        /// </summary>
        [ProtoMember(50)]
        [CSVData("skillLvLimitParam", Translator = "StringToInt")]
        public int skillLvLimitParam { get; set; }

        #region GemBuff
        [ProtoMember(60)]
        [CSVData("gemBuffType")]
        public string gemBuffType { get; set; }

        [ProtoMember(70)]
        [CSVData("gemBuffParams", Translator = "StringToStringList")]
        public List<string> gemBuffParams { get; set; }

        static string s_GemBuffNameCategory = "GemBuffNameCategory";
        static string s_GemBuffDescCategory = "GemBuffDescCategory";

        public string GemBuffName
        {
            get
            {
                return Localizer.GetLocalization(s_GemBuffNameCategory, gemBuffType, true);
            }
        }

        public string GemBuffDesc
        {
            get
            {
                return Localizer.GetLocalization(s_GemBuffDescCategory, gemBuffType, true);
            }
        }
        #endregion

        /// <summary>
        /// A star count equal to unlockRank already unlocks the skill.
        /// </summary>
        public bool isUnlock(HeroDBEntity hero)
        {
            if (hero.star >= unlockRank)
                return true;
            return false;
        }

        /// <summary>
        /// 获取随英雄的等级的变化技能的最大可升到的等级
        /// </summary>
        public int getMaxLevel(int heroLevel)
        {
            var dict = HeroSkillParamsExcelManager.Instance.getSkillDict(skillLvLimitParam);

            // Highest skill level whose required hero level is at or below heroLevel; 0 when no
            // entry qualifies or when the parameter ID has no rows (the dictionary is null).
            if (dict == null)
                return 0;
            // Example: rows {1:1, 2:10, 3:20} with heroLevel 15 keep levels 1 and 2, so the result
            // is 2.
            var maxLevel = dict.Where(s => s.Value.paramValue <= heroLevel).Select(s => s.Key).DefaultIfEmpty(0).Max();

            return Math.Max(0, maxLevel);
        }

        /// <summary>
        /// Returns the paramValue of skillGoldParam at skillLevel as an int, or -1 when that level
        /// has no row. Convert.ToInt32 rounds a fractional float to the nearest integer, with ties
        /// going to even.
        /// </summary>
        public int getGoldVale(int skillLevel)
        {
            var heroSkillParamER = HeroSkillParamsExcelManager.Instance.getSkillLevel(skillGoldParam, skillLevel);

            if (heroSkillParamER != null)
            {
                return Convert.ToInt32(heroSkillParamER.paramValue);
            }
            return -1;
        }

        /// <summary>
        /// Does the same lookup as getGoldVale but on skillLvLimitParam. Returns -1 when the level
        /// is missing.
        /// </summary>
        public int getLvLimitValue(int skillLevel)
        {
            var heroSkillParamER = HeroSkillParamsExcelManager.Instance.getSkillLevel(skillLvLimitParam, skillLevel);

            if (heroSkillParamER != null)
            {
                return Convert.ToInt32(heroSkillParamER.paramValue);
            }
            return -1;
        }


        /// <summary>
        /// Builds a map of parameter ID to value for one level. If a parameter has no row for that
        /// level, it falls back to the parameter's highest level, because Last() on the
        /// SortedDictionary yields the largest key. A parameter with no rows at all gives 0.
        /// Example: rows at levels 1 to 5 and a requested level of 7 yield the level-5 value.
        /// Dictionary.Add throws ArgumentException if skillParams lists the same ID twice.
        /// </summary>
        public Dictionary<int, float> getSkillParamsTable(int level)
        {
            var retTable = new Dictionary<int, float>();

            foreach (var paramID in skillParams)
            {
                var heroSkillParamER = HeroSkillParamsExcelManager.Instance.getSkillLevel(paramID, level);

                if (heroSkillParamER != null)
                {
                    retTable.Add(paramID, heroSkillParamER.paramValue);
                }
                else
                {
                    var dict = HeroSkillParamsExcelManager.Instance.getSkillDict(paramID);
                    if (dict != null)
                    {
                        retTable.Add(paramID, dict.Last().Value.paramValue);
                    }
                    else
                    {
                        retTable.Add(paramID, 0);
                    }
                }
            }
            return retTable;
        }

        /// <summary>
        /// Uses the same lookup and fallbacks as getSkillParamsTable, but returns the values in
        /// skillParams order and keeps repeated IDs.
        /// </summary>
        public List<float> getSkillParamsList(int level)
        {
            var retList = new List<float>();

            foreach (var paramID in skillParams)
            {
                var heroSkillParamER = HeroSkillParamsExcelManager.Instance.getSkillLevel(paramID, level);

                if (heroSkillParamER != null)
                {
                    retList.Add(heroSkillParamER.paramValue);
                }
                else
                {
                    var dict = HeroSkillParamsExcelManager.Instance.getSkillDict(paramID);
                    if (dict != null)
                    {
                        retList.Add(dict.Last().Value.paramValue);
                    }
                    else
                    {
                        retList.Add(0);
                    }
                }
            }
            return retList;
        }

        /// <summary>
        /// Loads lazily, and only for passive skills. While the lookup finds nothing the field
        /// stays null, so the lookup repeats on the next access.
        /// </summary>
        public PassiveHeroSkillExcelEntity passiveExcel
        {
            get
            {
                if (isPassive && _passiveExcel == null)
                {
                    _passiveExcel = DataWithIDManager<PassiveHeroSkillExcelEntity, int>.Instance.GetDataByID(id);
                }
                return _passiveExcel;
            }
        }
    }

    public class HeroSkillExcelManager : DataWithIDManager<HeroSkillExcelEntity, int>
    {
    }
}
