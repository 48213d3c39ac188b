/*
 * Gathers one guild's data for protobuf transfer: the caller's own member row, the guild row, its
 * master, members, diary, buildings, dungeons and the mission controller. dataTypeSet names which
 * of those parts a message carries. absorbNewData merges a received container into this one by
 * taking only the flagged parts, and the remaining helpers read or adjust guildData while
 * tolerating its absence.
 */
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class GuildContainer
    {
        [ProtoMember(5)]
        public HashSet<GuildDataType> dataTypeSet = new HashSet<GuildDataType>();
        [ProtoMember(10)]
        public GuildMemberDBEntity selfData = new GuildMemberDBEntity();
        [ProtoMember(20)]
        public GuildDBEntity guildData;
        [ProtoMember(30)]
		public PlayerDBEntity guildMaster;
        [ProtoMember(40)]
        public List<PlayerPartialData> guildMemberList = new List<PlayerPartialData>();
        [ProtoMember(50)]
        public List<GuildDiaryDBEntity> guildDiaryList = new List<GuildDiaryDBEntity>();
        [ProtoMember(60)]
        public List<GuildBuildingDBEntity> guildBuildings = new List<GuildBuildingDBEntity>();
        [ProtoMember(70)]
        public List<GuildDungeonDBEntity> guildDungeons = new List<GuildDungeonDBEntity>();
        [ProtoMember(75)]
        public List<GuildDungeonPersonDBEntity> guildPersonDungeons = new List<GuildDungeonPersonDBEntity>();
        [ProtoMember(80)]
        public GuildMissionController guildMissionController = new GuildMissionController();

        /// <summary>
        /// Replaces each part whose flag is in newData's set and leaves unflagged parts as they
        /// were. Example: a set holding only guildBuildings swaps in newData.guildBuildings and
        /// leaves guildMemberList untouched. These are reference assignments, so afterwards this
        /// container and newData share the same lists and objects.
        /// </summary>
        public void absorbNewData(GuildContainer newData)
        {
            // The set is adopted before the checks because they read it; a part whose flag is
            // missing keeps its old value even when newData holds one.
            this.dataTypeSet = newData.dataTypeSet;
            
            if (dataTypeSet.Contains(GuildDataType.selfData))
            {
                
                selfData = newData.selfData;
            }
            if (dataTypeSet.Contains(GuildDataType.guildData))
            {
                
                guildData = newData.guildData;
            }
            if (dataTypeSet.Contains(GuildDataType.guildMaster))
            {
                 
                guildMaster = newData.guildMaster;
            }
            if (dataTypeSet.Contains(GuildDataType.guildMemberList))
            {
                
                guildMemberList = newData.guildMemberList;
            }
            if (dataTypeSet.Contains(GuildDataType.guildDiaryList))
            {
                
                guildDiaryList = newData.guildDiaryList;
            }
            if (dataTypeSet.Contains(GuildDataType.guildBuildings))
            {
                
                guildBuildings = newData.guildBuildings;
            }
            if (dataTypeSet.Contains(GuildDataType.guildDungeons))
            {
                
                guildDungeons = newData.guildDungeons;
            }
            if (dataTypeSet.Contains(GuildDataType.guildMissionController))
            {
                
                guildMissionController = newData.guildMissionController;
            }

            if (dataTypeSet.Contains(GuildDataType.guildPersonDungeons))
            {
                guildPersonDungeons = newData.guildPersonDungeons; 
            }
        }

        /// <summary>
        /// Adds exp only to guildData.guildExp; guildLevel is not recomputed here, and the call
        /// does nothing while guildData is null.
        /// </summary>
        public virtual void addGuildExp(int exp)
        {
            if (guildData != null)
            {
                guildData.guildExp += exp;
            }
        }

        /// <summary>
        /// Returns -1 both when no guild is loaded and when the loaded key is zero or negative, so
        /// any non-positive result means no usable key.
        /// </summary>
        public int getGuildKey()
        {
            if (guildData != null && guildData.guildKey > 0)
            {
                return guildData.guildKey;
            }
            return -1;
        }

        /// <summary>
        /// Falls back to an empty string rather than null when no guild or no name is loaded.
        /// </summary>
        public string getGuildName()
        {
            if (guildData != null && guildData.guildName != null)
            {
                return guildData.guildName;
            }
            return string.Empty;
        }


    }
}
