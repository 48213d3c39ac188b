/*
 * Database row of the hero_skill table that holds one skill of a hero and its level, with helpers
 * that read the skill's table data. The table row is loaded on first use, and the computed
 * parameter table is cached. Setting skillId drops both caches, while setting level drops only the
 * parameter cache, so the next read reflects the change. Max level, gold value, description and
 * parameter lookups all go through that lazily loaded row.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

using Dorvimex.Core.Data;

using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

using ProtoBuf;
using System.Linq;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    [Table("hero_skill")]
    public class HeroSkillDBEntity
    {

        #region DB Entity Relationship
        [Key]
        public int heroSkillKey { get; set; }

        [ForeignKey("heroKey")]
        public HeroDBEntity hero { get; set; }

        #endregion

        #region Property For Save Data

        [Required]
        public int heroKey { get; set; }

        /// <summary>
        /// This property is neither mapped to a column nor a protobuf member, so it exists only in
        /// memory.
        /// </summary>
        [NotMapped]
        public int heroId { get; set; }

        private int _skillId;

        [ProtoMember(20)]
        [Required]
        public int skillId 
        {
            get
            {
                return _skillId;
            }

            set
            {
                this._skillId = value;

                this.paramTable = null;

                _excelData = null;
            } 
        }

        /// <summary>
        /// The protobuf member is the private backing field, so deserialization sets _level
        /// directly and does not go through the level setter.
        /// </summary>
        [ProtoMember(30)]
        [Required]
        private int _level;

        public int level 
        {
            get
            {
                return _level;
            }

            set
            {
                this._level = value;

                this.paramTable = null;
            }
        }
        #endregion

        HeroSkillExcelEntity _excelData;

        [NotMapped]
        public HeroSkillExcelEntity excelData
        {
            get
            {
                // A lookup that returns null is not cached as a miss, so the lookup runs again on
                // every read.
                if (_excelData == null)
                {
                    _excelData = HeroSkillExcelManager.Instance.GetDataByID(skillId);
                }

                return _excelData;
            }
            set
            {
                this._excelData = value;
            }
        }

        public int getMaxLevel(HeroDBEntity heroData)
        {
            if (this.excelData == null)
            {
                return 0;
            }

            if (!this.excelData.isUnlock(heroData))
            {
                return 0;
            }

            return this.excelData.getMaxLevel(heroData.levelData.level);
        }

        public bool isMaxLevel(HeroDBEntity heroData)
        {
            int maxLevel = this.getMaxLevel(heroData);

            // A locked or unknown skill has a maximum of 0, so any level counts as maxed.
            if (this.level < maxLevel)
            {
                return false;
            }

            return true;
        }

        public int getGoldValue()
        {
            return this.excelData.getGoldVale(this.level);
        }

        public string getDescription()
        {
            if (this.excelData != null)
            {
                return this.excelData.getDescriptionWithLevel(this.level);
            }
            else
            {
                return string.Empty;
            }
        }

        private Dictionary<int, float> paramTable;

        public Dictionary<int, float> getSkillParamsTable()
        {
            if (paramTable == null)
            {
                if (excelData != null)
                {
                    paramTable = excelData.getSkillParamsTable(level);
                }
                else
                {
                    // With no table data, an empty table is cached, so getSkillParam then returns
                    // 0 for every id.
                    paramTable = new Dictionary<int, float>();
                }
            }

            return paramTable;
        }

        public List<float> getSkillParamsList()
        {
            var table = getSkillParamsTable();
            // Values come in the dictionary's enumeration order, not sorted by parameter id.
            return table.Values.ToList();
        }

        public float getSkillParam(int paramId)
        {
            var table = getSkillParamsTable();

            if (table.ContainsKey(paramId))
            {
                return table[paramId];
            }
            else
            {
                return 0;
            }
        }
    }
}
