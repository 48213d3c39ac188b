/*
 * Tracks a guild's mission progress. recordTable holds one record per mission id and is
 * serialized. typeToIdTable indexes mission ids by requirement type and has no ProtoMember, so
 * after deserialization it is empty until reAddAllRecord rebuilds it. recheckAllMission creates
 * records for missions whose prerequisite is met, finishCompleteMissions marks records that reach
 * their target, and RefreshDailyMission resets the daily ones.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class GuildMissionController
	{
        //key is missionId,value is data
        [ProtoMember(10)]
        public Dictionary<int, GuildMissionRecordDBEntity> recordTable = new Dictionary<int,GuildMissionRecordDBEntity>();
        public Dictionary<GuildMissionRequireType, HashSet<int>> typeToIdTable = new Dictionary<GuildMissionRequireType, HashSet<int>>();
        
        public GuildMissionController()
        {}

        /// <summary>
        /// Adds count to progressCount of every indexed record of rType. For example, with ids 4
        /// and 7 indexed and count 2, both records gain 2. Nothing changes while the type has no
        /// index entry.
        /// </summary>
        public void addMissionCount(GuildMissionRequireType rType,int count =1, string inputId = "")
        {
            
            if (typeToIdTable.ContainsKey(rType))
            {
                foreach (int id in typeToIdTable[rType])
                {
                    if (recordTable.ContainsKey(id))
                    {
                        recordTable[id].progressCount += count;
                    }
                }
            }
            
            
        }
        /// <summary>
        /// An existing record with the same missionId is kept rather than replaced, but the id is
        /// still indexed. A record whose config lookup returns null is stored without being
        /// indexed, so addMissionCount never reaches it.
        /// </summary>
        public void addRecord(GuildMissionRecordDBEntity record)
        {
            if (!recordTable.ContainsKey(record.missionId))
            {
                recordTable.Add(record.missionId, record);
            }

            if (record.excelData != null)
            {
                if (!typeToIdTable.ContainsKey(record.excelData.missionRequireType))
                {
                    typeToIdTable.Add(record.excelData.missionRequireType, new HashSet<int>());
                }
                typeToIdTable[record.excelData.missionRequireType].Add(record.missionId);
            }
        }

        /// <summary>
        /// Rebuilds the type index without clearing it first; the HashSets keep repeated calls from
        /// adding duplicates.
        /// </summary>
        public void reAddAllRecord()
        {
            foreach (KeyValuePair<int, GuildMissionRecordDBEntity> p in recordTable)
            {
                GuildMissionRecordDBEntity record = p.Value;
                if (record.excelData != null)
                {
                    if (!typeToIdTable.ContainsKey(record.excelData.missionRequireType))
                    {
                        typeToIdTable.Add(record.excelData.missionRequireType, new HashSet<int>());
                    }
                    typeToIdTable[record.excelData.missionRequireType].Add(record.missionId);
                }
            }
        }

        /// <summary>
        /// Id 0 means no prerequisite and counts as finished; an id with no record counts as
        /// unfinished.
        /// </summary>
        public bool isFinished(int id)
        {
            if (id == 0)
            {
                return true;
            }
            return recordTable.ContainsKey(id) && recordTable[id].isFinished;
        }

        /// <summary>
        /// Marks the record finished if it exists, then rechecks the mission table so that missions
        /// waiting on this one get records.
        /// </summary>
        public bool finishMissionAndCheckNewMission(int id,GuildContainer gData)
        {            
            if (recordTable.ContainsKey(id))
            {                
                recordTable[id].isFinished = true;
            }
            recheckAllMission(gData);
            return false;
        }

        
        /// <summary>
        /// Only missions without a record are candidates. Example: mission 5 with
        /// requirePreviousMission 3 gets a record once record 3 is finished and entry.checkAvalible
        /// accepts the guild. Records can be added inside the loop because it walks the config
        /// list, not recordTable.
        /// </summary>
        public List<GuildMissionRecordDBEntity> recheckAllMission(GuildContainer gData)
        {
            List<GuildMissionRecordDBEntity> newMissions = new List<GuildMissionRecordDBEntity>();
            foreach (GuildMissionExcelEntity entry in Dorvimex.Core.Data.DataWithIDManager<GuildMissionExcelEntity, int>.Instance.GetList)
            { 
		        bool requirePreviousMissionStatus = false;
                if(!recordTable.ContainsKey(entry.id))
                {
                    if (entry.requirePreviousMission == 0)
                    {
                        requirePreviousMissionStatus = true;
                    }
                    else if (recordTable.ContainsKey(entry.requirePreviousMission) && recordTable[entry.requirePreviousMission].isFinished)
                    {
                        requirePreviousMissionStatus = true;
                    }
                }
                if (requirePreviousMissionStatus && entry.checkAvalible(gData.guildData, this))
                {
                    GuildMissionRecordDBEntity newRecord = createNewRecord(entry, gData);                    
                    newMissions.Add(newRecord);                    
                }                
        	}

            return newMissions;
        }

        /// <summary>
        /// Creates a record through DataFactoryBase, resets it to this mission id with zero
        /// progress and unfinished, then stores and indexes it. An existing record is re-indexed
        /// and returned unchanged.
        /// </summary>
        public GuildMissionRecordDBEntity createNewRecord(GuildMissionExcelEntity mission, GuildContainer gData)
        {
            if (!recordTable.ContainsKey(mission.id))
            {
                GuildMissionRecordDBEntity record = DataFactoryBase.Instance.createGuildMissionRecord(gData);
                record.progressCount = 0;
                record.missionId = mission.id;
                record.isFinished = false;
                addRecord(record);
                return record;
            }
            else 
            {
                addRecord(recordTable[mission.id]);
                return recordTable[mission.id];
            }
        }

        /// <summary>
        /// A record finishes once current reaches target, e.g. (3, 3) or (4, 3), and is returned
        /// among the newly finished ones.
        /// </summary>
        public List<GuildMissionRecordDBEntity> finishCompleteMissions(GuildContainer guildContainer)
        {
            List<GuildMissionRecordDBEntity> output = new List<GuildMissionRecordDBEntity>();
            foreach (GuildMissionRecordDBEntity record in recordTable.Values)
            {
                if (!record.isFinished)
                {
                    DorvimexTuple<int, int> p = record.getCurrentProgress(guildContainer);
                    if (p.item1 >= p.item2)
                    {
                        record.isFinished = true;
                        output.Add(record);
                    }
                }
            }
            return output;
        }

        /// <summary>
        /// Daily missions go back to zero progress and unfinished; other records keep their state.
        /// </summary>
        public void RefreshDailyMission()
        {
            foreach (GuildMissionRecordDBEntity record in recordTable.Values)
            {
                if (record.excelData.isDailyMission)
                {
                    record.progressCount = 0;
                    record.isFinished = false;
                }
            }
        }
        
	}
}
