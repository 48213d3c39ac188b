/*
 * Holds one monster row and the attack descriptors built from it. Table columns, read from CSV and
 * serialized by protobuf-net, give the id, type, element, prefabs, skins, boss flag and skill id.
 * The combat stats, level and size have neither a column nor a member number, so they are not
 * filled from the table. monsterAttackList turns each configured string list into a MonsterAttack,
 * and the display texts are localized with the id as the key.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;
using System.Collections.Generic;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// 怪物表
    /// </summary>
    [ProtoContract]
    public class MonsterExcelEntity : DataWithID<int>
    {
        public override int ID
        {
            get { return id; }
        }

        [CSVData("id", Translator = "StringToInt")]
        [ProtoMember(10)]
        public int id { get; set; }

        // 角色类型： 水火木金
        [CSVData("monsterType", Translator = "StringToEnumObject", EnumType = typeof(AttributeType))]
        [ProtoMember(27)]
        public AttributeType monsterType;

        //主属性 
        [CSVData("elementType", Translator = "StringToEnumObject", EnumType = typeof(ElementType))]
        [ProtoMember(28)]
        public ElementType elementType;
        // 怪物预设
        [CSVData("prefab")]
        [ProtoMember(20)]
        public string prefab { get; set; }

        //怪物技能资源
        [CSVData("attackPrefabs", Translator = "StringToListOfStringList")]
        [ProtoMember(25)] 
        public List<StringList> attackPrefabs = new List<StringList>();
        //通过配置的技能资源获取技能列表
        public List<MonsterAttack> monsterAttackList
        {
            // Builds a new list on every read, with one MonsterAttack per entry of attackPrefabs
            // in the same order; a null attackPrefabs gives an empty list. The entries are parsed
            // again on each read.
            get
            {
                List<MonsterAttack> attackList = new List<MonsterAttack>();
                if (attackPrefabs != null)
                {
                    foreach (StringList ml in attackPrefabs)
                    {
                        MonsterAttack monster = new MonsterAttack(ml);
                        attackList.Add(monster);
                    }
                }
                return attackList;
            }
        }

        // 怪物模型预设
        [CSVData("picture")]
        [ProtoMember(50)]
        public string picture { get; set; }

        [CSVData("frame")]
        [ProtoMember(55)]
        public string frame { get; set; }

        //怪物皮肤列表
        [CSVData("skin", Translator = "StringToStringList")]
        [ProtoMember(57)] 
        public List<string> skin { get; set; }


        [CSVData("isBoss", Translator = "StringToTFBool")]
        [ProtoMember(60)]
        public bool isBoss { get; set; }

        /// <summary>
        /// The title, description and role position texts all use id as the key, each in its own
        /// localization category held in an instance field.
        /// </summary>
        public string characterTitle { get { return Localizer.GetLocalization( s_MonsterCharTitle, id.ToString(), true); } }

        public string charactDesc { get { return Localizer.GetLocalization(s_MonsterCharDesc, id.ToString(), true); } }

        public string rolePosition { get { return Localizer.GetLocalization(s_MonsterRolePosition, id.ToString(), true); } } 

        [CSVData("skillId", Translator = "StringToInt")]
        [ProtoMember(73)]
        public int skillId { get; set; }

        /// <summary>
        /// 怪物等级
        /// </summary>
        public int level { get; set; }
        /// <summary>
        /// 怪物生命
        /// </summary>
        public int Life{get; set; }
        /// <summary>
        /// 怪物攻击
        /// </summary>
        public int Atk { get; set; }
        /// <summary>
        /// 怪物防御
        /// </summary>
        public int Def{ get; set; }
        /// <summary>
        /// 怪物敏捷
        /// </summary>
        public int Agi { get; set; }
        /// <summary>
        /// 怪物暴击
        /// </summary>
        public int Dex { get; set; }
        /// <summary>
        /// 怪物抗暴
        /// </summary>
        public int Res { get; set; }

        /// <summary>
        /// 怪物缩放大小
        /// </summary>
        public float size { get; set; }


        /// <summary>
        /// 怪物攻击属性信息
        /// </summary>
        public string onHitPassiveStr { get; set; }
        /// <summary>
        /// Name and description look up ID, which returns id.
        /// </summary>
        public string getName { get { return Localizer.GetLocalization(s_MonsterNameCategory, ID.ToString(), true); } }
        public string getDescription { get { return Localizer.GetLocalization(s_MonsterDescCategory, ID.ToString(), true); } }

        private static string s_MonsterNameCategory = "MonsterNameCategory";

        private static string s_MonsterDescCategory = "MonsterDescCategory";

        private string s_MonsterCharTitle = "MonsterCharTitle";
        private string s_MonsterCharDesc = "MonsterCharDesc";
        private string s_MonsterRolePosition = "MonsterRolePosition";

        /// <summary>
        /// MemberwiseClone makes a shallow copy: value members are copied, but the attackPrefabs
        /// and skin lists are shared with the original, so adding to a clone's list changes the
        /// original's as well.
        /// </summary>
        public MonsterExcelEntity Clone()
        {
            return (MonsterExcelEntity)this.MemberwiseClone();
        }
    }

    /// <summary>
    /// Holds one monster attack: a prefab name, a skill type and the number of gems it uses, which
    /// defaults to one.
    /// </summary>
    public class MonsterAttack
    { 
        public enum SkillType
        {
            NormalAttack = 0,//  普通技能    
            /// <summary>
            /// None is another name for value 0, so it compares equal to NormalAttack.
            /// </summary>
            None = NormalAttack,
            GemConnection = 1,// 通关技能
            Ultimate = 2,        //  必杀技 
        }

        public string prefabName;
        public SkillType skillType;
        public int gemCount = 1;

        public MonsterAttack(string prefabName, SkillType skillType, int gemCount = 1)
        {
            this.prefabName = prefabName;
            this.skillType = skillType;
            this.gemCount = gemCount; 
        }
        /// <summary>
        /// Reads up to three items in order: prefab name, skill type as an integer, and gem count.
        /// Missing items default to NormalAttack and 1, and items past the third are ignored. The
        /// list needs at least one item, and the skill type integer is cast without a range check.
        /// </summary>
        public MonsterAttack(StringList stringList)
        {
            if (stringList.List.Count > 2)
            {
                prefabName = stringList.List[0];
                skillType =  (SkillType)int.Parse(stringList.List[1]);
                gemCount = int.Parse(stringList.List[2]);
            }
            else if (stringList.List.Count > 1)
            {
                prefabName = stringList.List[0];
                skillType = (SkillType)int.Parse(stringList.List[1]);
                gemCount = 1;
            }
            else
            {
                prefabName = stringList.List[0];
                skillType = SkillType.NormalAttack;
                gemCount = 1;
            }
        }
        /// <summary>
        /// Applies the same rules to a colon-separated string. "slash:2:3" gives prefab "slash",
        /// Ultimate and 3 gems, while "slash:1" gives GemConnection with 1 gem. Split always
        /// returns at least one piece, so an empty string gives an empty prefab name with
        /// NormalAttack.
        /// </summary>
        public MonsterAttack(string fullPrefabName)
        {
            string[] monsterlist = fullPrefabName.Split(':');
            if (monsterlist.Length > 2)
            {
                prefabName = monsterlist[0];
                skillType = (SkillType)int.Parse(monsterlist[1]);
                gemCount = int.Parse(monsterlist[2]);
            }
            else if (monsterlist.Length > 1)
            {
                prefabName = monsterlist[0];
                skillType = (SkillType)int.Parse(monsterlist[1]);
                gemCount = 1;
            }
            else
            {
                prefabName = monsterlist[0];
                skillType = SkillType.NormalAttack;
                gemCount = 1;
            }
        }
        /// <summary>
        /// The skill's display name is localized with the prefab name as the key.
        /// </summary>
        public string skillName
        {
            get { return Localizer.GetLocalization( "MonsterSkillCategory", prefabName, true); }
        } 
    }
}
