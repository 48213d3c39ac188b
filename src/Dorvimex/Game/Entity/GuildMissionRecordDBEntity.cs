/*
 * Stores one guild's state for one mission (its id, a progress count and a finished flag) and
 * measures progress against the mission's config from DataWithIDManager. getCurrentProgress
 * returns a (current, target) pair whose meaning depends on the config's requirement type; the
 * mission controller treats current ≥ target as done.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Dorvimex.Game.Entity
{
    [Table("guild_mission_record")]
    [ProtoContract]
    public class GuildMissionRecordDBEntity
    {
        public GuildMissionRecordDBEntity()
        { }
        [Key]
        public int key { get; set; }
        [ForeignKey("guildKey")]
        public GuildDBEntity guild { get; set; }
        public int guildKey { get; set; }
        [ProtoMember(10)]
        [Required]
        public int missionId { get; set; }
        [Required]
        [ProtoMember(20)]
        public int progressCount { get; set; }
        [Required]
        [ProtoMember(30)]
        public bool isFinished { get; set; }

        [NotMapped]
        public GuildMissionExcelEntity excelData
        {
            get
            {
                // Looked up again on every read with no cache, so an id missing from the table
                // yields null each time.
                return Dorvimex.Core.Data.DataWithIDManager<GuildMissionExcelEntity, int>.Instance.GetDataByID(missionId);
            }
        }

        public DorvimexTuple<int, int> getCurrentProgress(GuildContainer guildContainer)
        { 
            // (0,1) can never meet current ≥ target and (1,1) always does; they serve a missing
            // config and the fixed False and True types.
            DorvimexTuple<int, int> falseProgress = new DorvimexTuple<int, int>(0, 1);
            DorvimexTuple<int, int> trueProgress = new DorvimexTuple<int, int>(1, 1);
            if (excelData == null)
            {
                return falseProgress;
            }
            switch(excelData.missionRequireType)
            { 
                case GuildMissionRequireType.False:
                    return falseProgress;
                case GuildMissionRequireType.True:
                    return trueProgress;
                // Compares the guild's level with the first require parameter, so guildData must
                // be loaded.
                case GuildMissionRequireType.GuildLevel:
                    int level = Convert.ToInt32(excelData.requireParams[0]);
                    return new DorvimexTuple<int, int>(guildContainer.guildData.guildLevel, level);
                case GuildMissionRequireType.MemberLevel:
                    int requireLevel = Convert.ToInt32(excelData.requireParams[0]);
                    int currentLevel = 0;
                    // Sums the levels of members above Member rank, e.g. levels 30 and 25 give 55
                    // against the target.
                    foreach (PlayerPartialData member in guildContainer.guildMemberList)
                    {
                        
                        // Relies on the numeric order of GuildPositionType: only positions with a
                        // larger value than Member are counted.
                        if (member.guildPosition > GuildPositionType.Member)
                        {
                            currentLevel += member.levelData.level;
                        }
                    }
                    return new DorvimexTuple<int, int>(currentLevel, requireLevel);
                // The target comes from the first require parameter, while the default case uses
                // requireCount; both read progress from progressCount, which addMissionCount
                // raises.
                case GuildMissionRequireType.ContributeMemberCount:
                    int requireContributeCount = Convert.ToInt32(excelData.requireParams[0]);
                    return new DorvimexTuple<int, int>(this.progressCount, requireContributeCount);
                default:
                    return new DorvimexTuple<int, int>(this.progressCount, excelData.requireCount);
            }
        }            
	}
}
