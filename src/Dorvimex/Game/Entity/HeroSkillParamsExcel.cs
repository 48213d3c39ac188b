/*
 * Stores per-level skill parameter rows and indexes them by parameter ID, then by level. Each
 * row's ID joins the two numbers. After the base Init loads the rows, Init regroups them into
 * skillLevelTable, so getSkillDict and getSkillLevel never build the joined key. Both lookups
 * return null until Init has filled the table.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;

using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class HeroSkillParamsExcelEntity : DataWithID<string>
    {

        public override string ID
        {
            get
            {
                // Example: skillId 1001 and skillLv 3 give the ID "1001_3".
                return skillId.ToString() + "_" + skillLv.ToString();
            }
        }

        /// <summary>
        /// 技能参数id
        /// </summary>
        [CSVData("skillParamId", Translator = "StringToInt")]
        [ProtoMember(10)]
        public int skillId { get; set; }

        /// <summary>
        /// 等级
        /// </summary>
        [ProtoMember(20)]
        [CSVData("skillLv", Translator = "StringToInt")]
        public int skillLv { get; set; }

        /// <summary>
        /// 参数值
        /// </summary>
        [ProtoMember(30)]
        [CSVData("paramValue", Translator = "StringToFloat")]
        public float paramValue { get; set; }

    }

    public class HeroSkillParamsExcelManager : DataWithIDManager<HeroSkillParamsExcelEntity, string>
    {
        /// <summary>
        /// Maps each parameter ID to its rows keyed by level. The SortedDictionary keeps levels
        /// ascending, and HeroSkillExcelEntity relies on that when it takes Last() as the highest
        /// level.
        /// </summary>
        public Dictionary<int,SortedDictionary<int, HeroSkillParamsExcelEntity>> skillLevelTable = new Dictionary<int, SortedDictionary<int, HeroSkillParamsExcelEntity>>();

        public static new HeroSkillParamsExcelManager Instance = new HeroSkillParamsExcelManager();

        protected override bool Init(bool forceInit = false)
        {
            var b = base.Init(forceInit);
            // The table is rebuilt from scratch on every Init. It stays empty when the base load
            // fails.
            skillLevelTable = new Dictionary<int, SortedDictionary<int, HeroSkillParamsExcelEntity>>();
            if (b)
            {
                foreach (var entity in GetList)
                {
                    if (!skillLevelTable.ContainsKey(entity.skillId))
                    {
                        skillLevelTable.Add(entity.skillId, new SortedDictionary<int, HeroSkillParamsExcelEntity>());
                    }
                    // When two rows share both skillId and skillLv, the first one in GetList is
                    // kept and later ones are ignored.
                    if (!skillLevelTable[entity.skillId].ContainsKey(entity.skillLv))
                    {
                        skillLevelTable[entity.skillId].Add(entity.skillLv, entity);
                    }
                }
            }

            return b;
        }

        /// <summary>
        /// Returns the stored inner dictionary itself, so callers see, and can change, the
        /// manager's own table.
        /// </summary>
        public SortedDictionary<int, HeroSkillParamsExcelEntity> getSkillDict(int paramId)
        {
            if (skillLevelTable.ContainsKey(paramId))
            {
                return skillLevelTable[paramId];
            }
            return null;
        }

        public HeroSkillParamsExcelEntity getSkillLevel(int paramId,int skillLevel)
        {
            if (skillLevelTable.ContainsKey(paramId) && skillLevelTable[paramId].ContainsKey(skillLevel))
            {
                return skillLevelTable[paramId][skillLevel];
            }
            return null;
        }
    }
}
