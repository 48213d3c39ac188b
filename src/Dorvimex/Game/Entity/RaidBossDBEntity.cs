/*
 * Stores one raid boss spawned for a player inside an operation, together with its damage taken,
 * its encounter timing and a state of waiting, encountering, escaped or dead. Its stats are not
 * stored. maxHp and the boss monster are derived on demand from the operation's activity table,
 * the first stage wave and the boss level, and the adjusted wave copy is cached per instance.
 * Encount, Dead and Escape change the state only from permitted states, IsEscape checks the time
 * window, and isDead snaps damage that is close to maxHp onto it. Attack records are serialized
 * with the boss and decide reward eligibility for each player.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    [Table("raid_boss")]
    public class RaidBossDBEntity
    {
        /// <summary>
        /// Allowed moves: WaitingForEncount to Encounting through Encount, Encounting to Dead
        /// through Dead, and either of the first two to Escape through Escape. None of the methods
        /// moves a boss out of Dead or Escape.
        /// </summary>
        public enum RaidBossState
        {
            WaitingForEncount,
            Encounting,
            Escape,
            Dead,
        }

        /// <summary>
        /// Level-adjusted copy of the boss wave. getBossWaveExcelData builds it once, and a later
        /// change to level does not rebuild it.
        /// </summary>
        private StageWaveExcelEntity _waveExcelData;

        public RaidBossDBEntity() { }

        public RaidBossDBEntity(int xOp_key, int playerKey, string playerName, int level = 1)
        {
            this.xOp_key = xOp_key;
            this.playerKey = playerKey;
            this.playerName = playerName;
            this.damage = 0;
            this.level = level;
            // ActivityExcel resolves through xOp_key, so this line must come after xOp_key is
            // assigned above.
            this.currentEncounterChance = ActivityExcel.baseEncounterChance;
            this.recordList = new List<RaidBossRecordDBEntity>();
            // Both times stay at DateTime.MinValue until Encount runs, so IsEscape returns true
            // for a boss that is still waiting to be encountered.
            this.encounterTime = new DateTime();
            this.escapeTime = new DateTime();
            this.state = RaidBossState.WaitingForEncount;
        }

        [Key]
        [ProtoMember(10)]
        public int bossKey { get; set; }

        [ForeignKey("xOp_key")]
        public XOperationBase xopBase { get; set; }

        [Required]
        [ProtoMember(20)]
        public int xOp_key { get; set; }
        /// <summary>
        /// Looked up on every read with no caching. ActivityExcel and everything derived from it go
        /// through this lookup.
        /// </summary>
        [NotMapped]
        public XOperationBase XOP
        {
            get
            {
                return XOperationBaseManager.Instance.GetDataByID(xOp_key);
            }
        }
        [NotMapped]
        public RaidBossActivityExcelEntity ActivityExcel
        {
            get
            {
                return XOP.raidBossData.raidBossExcel;
            }
        }

        [ForeignKey("playerKey")]
        public PlayerDBEntity bossOwner { get; set; }

        [ProtoMember(25)]
        public int playerKey { get; set; }

        [Required]
        [ProtoMember(30)]
        public string playerName { get; set; }

        [Required]
        [ProtoMember(40)]
        public long damage { get; set; }

        /// <summary>
        /// Serialized with the boss but not a column of this table; the constructor starts it
        /// empty.
        /// </summary>
        [NotMapped]
        [ProtoMember(110)]
        public List<RaidBossRecordDBEntity> recordList = new List<RaidBossRecordDBEntity>();

        /// <summary>
        /// Reading this has a side effect. Damage above 99.9999% of maxHp, or within 10 of it, is
        /// set to exactly maxHp before the comparison. Example with maxHp 1,000,000: damage 999,995
        /// is within 10 and becomes 1,000,000, so the boss counts as dead, and damage 1,200,000 is
        /// clamped to 1,000,000. maxHp is recomputed on every call.
        /// </summary>
        public bool isDead
        {
            get
            {
                if (damage > maxHp * 0.999999)
                {
                    damage = maxHp;
                }
                else if (Math.Abs(damage - maxHp) < 10)
                {
                    damage = maxHp;
                }
                return damage >= maxHp;
            }
        }

        [ProtoMember(60)]
        [Required]
        public float currentEncounterChance { get; set; }

        [Required]
        [ProtoMember(70)]
        public DateTime encounterTime { get; set; }

        [ProtoMember(80)]
        [Required]
        public DateTime escapeTime { get; set; }

        [Required]
        [ProtoMember(90)]
        public int level { get; set; }

        /// <summary>
        /// True when the operation's working time excludes nowTime, or when nowTime is later than
        /// escapeTime.
        /// </summary>
        public bool IsEscape(DateTime nowTime)
        {
            return !XOP.workingTimeJudger.isAvalibleInTime(nowTime) || nowTime > escapeTime;
        }
        /// <summary>
        /// Derived from the first wave of the level-adjusted copy. The monster-level and hp
        /// coefficients are multiplied and floored to two decimals, then multiplied by the type's
        /// base life, the wave-count life coefficient and a boss factor of 1 + 0.25 per level above
        /// 1. Example: level 3 gives a factor of 1.5, coefficients 1.2345 and 1 give 1.23, and base
        /// life 10,000 with count coefficient 2 gives floor(1.23 × 30,000) = 36,900.
        /// </summary>
        public long maxHp
        {
            get
            {
                var excel = getBossWaveExcelData();
                var waveData = excel.stageWaveData[0];
                var levelExcel = DataWithIDManager<MonsterLevelExcelEntity, int>.Instance.GetDataByID(waveData.realLevel);
                var typeExcel = DataWithIDManager<MonsterTypeExcelEntity, int>.Instance.GetDataByID(waveData.type);
                var countExcel = DataWithIDManager<MonsterCountExcelEntity, int>.Instance.GetDataByID(waveData.waveCount);
                var bossLevelCoe = 1f + ((level - 1) * 0.25f); 
                double levelCoef = (System.Math.Floor(levelExcel.monsterLevelCoeff * levelExcel.hpCoeff * 100) / 100);
                double lifeCoef = typeExcel.monsterTypeAttributeBase[AttributeType.Life] * countExcel.monsterCountCoeff[AttributeType.Life] * bossLevelCoe;
                var v = (long)(Math.Floor(levelCoef * lifeCoef));
                return v;
            }
        }

        [Required]
        [ProtoMember(100)]
        public RaidBossState state { get; set; }

        /// <summary>
        /// Resolves the monster from the first wave's id in the same cached, level-adjusted copy.
        /// </summary>
        public MonsterExcelEntity getBossExcelData()
        {
            var excel = getBossWaveExcelData();
            var waveData = excel.stageWaveData[0];
            return MonsterExcelManager.Instance.GetDataByID(waveData.id);
        }

        public StageWaveExcelEntity getBossWaveExcelData()
        {
            if (_waveExcelData == null)
            {
                // Copies the table entry into a new object, so the level adjustments below change
                // only this instance's copy.
                _waveExcelData = new StageWaveExcelEntity();
                _waveExcelData.Copy(DataWithIDManager<StageWaveExcelEntity, int>.Instance.GetDataByID(ActivityExcel.stageExcel.stageWaveIdList[0]));
                _waveExcelData.SetBaseLevel((level - 1) * ActivityExcel.bossLevelStep);
                for (int i = 0; i < _waveExcelData.stageWaveData.Count; i++)
                {
                    var waveData = _waveExcelData.stageWaveData[i];
                    // Grows the size by 2% per level up to a ceiling of 2. Level 10 gives 1.2, and
                    // level 50 or above gives 2.
                    waveData.size = Math.Min(2f, 1f + 0.02f * level);
                }
            }
            return _waveExcelData;
        }

        /// <summary>
        /// Copies only the progress fields that change during play; keys, owner, level and
        /// recordList keep this instance's values.
        /// </summary>
        public void CopyPartialData(RaidBossDBEntity newData)
        {
            damage = newData.damage;
            currentEncounterChance = newData.currentEncounterChance;
            encounterTime = newData.encounterTime;
            escapeTime = newData.escapeTime;
            state = newData.state;
        }

        public void Encount()
        {
            if (state == RaidBossState.WaitingForEncount)
            {
                state = RaidBossState.Encounting;
                // escapeTime is the encounter moment plus the activity's escape duration, and
                // IsEscape compares against it.
                encounterTime = DateTime.Now;
                escapeTime = encounterTime + ActivityExcel.escapeTime;
            }
        }

        public void Dead()
        {
            if (state == RaidBossState.Encounting)
            {
                state = RaidBossState.Dead;
            }
        }

        public void Escape()
        {
            if (state == RaidBossState.Encounting || state == RaidBossState.WaitingForEncount)
            {
                state = RaidBossState.Escape;
            }
        }

        /// <summary>
        /// Uses the first record whose attackerKey matches. An empty or null list, or no matching
        /// record, returns false.
        /// </summary>
        public bool isAbleToGetReward(int playerKey)
        {
            if (recordList == null || recordList.Count == 0)
            {
                return false;
            }
            else
            {
                var record = recordList.Find(r => r.attackerKey == playerKey);
                return record != null && record.isAbleToGetReward;
            }
        }
        
        public override string ToString()
        {
            // bossOwner is a navigation property, and string.Format prints it as empty text when
            // it is null.
            return string.Format("xop {0},bo {1},lv {2},pk {3},st {4}", xOp_key, bossOwner, level, playerKey, state);
        }
    }
}
