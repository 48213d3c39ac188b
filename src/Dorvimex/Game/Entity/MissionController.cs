/*
 * Tracks one player's mission records and history counters, and advances mission progress from
 * game events. Records live in recordTable, keyed by xopId and then missionId. typeToIdTable is a
 * reverse index from require type to those keys, so addMissionCount only visits missions of the
 * event's type. Only recordTable and historyTable are protobuf-serialized, so reAddAllRecord must
 * run after loading to rebuild the index. New records should go through addRecord or
 * createNewRecord so both tables stay in step, and recheckAllMission creates Daily and Normal
 * missions under xopId 0 as their prerequisites finish.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

using Dorvimex.Game.Entity;
using ProtoBuf;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Factory;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// Only members tagged with ProtoMember are serialized, so typeToIdTable starts empty after
    /// deserialization and stays empty until reAddAllRecord or addRecord fills it.
    /// </summary>
    [ProtoContract]
    public class MissionController
    {
        //
        // { type : {id : [mid]}}
        //
        public Dictionary<MissionRequireType, Dictionary <int, HashSet<int>>> typeToIdTable
        = new Dictionary<MissionRequireType, Dictionary<int, HashSet<int>>>();

        //
        // { id : { mid : data } }
        //
        [ProtoMember(10)]
        public Dictionary<int, Dictionary<int, MissionRecordDBEntity>> recordTable
        = new Dictionary<int, Dictionary<int, MissionRecordDBEntity>>();

        //
        // { PlayerHistroyType : data } 
        // 
        [ProtoMember(20)]
        public Dictionary<PlayerHistroyType, Dictionary<int, PlayerHistoryDBEntity>> historyTable
        = new Dictionary<PlayerHistroyType, Dictionary<int, PlayerHistoryDBEntity>>();

        /// <summary>
        /// Adds count to every enabled, indexed record whose mission requires rType, across all
        /// xopIds. For item, merchant, target-hero and specific-campaign types, a record only
        /// advances when its first require param equals inputId. TargetRaidBossLevel overwrites the
        /// progress instead of adding to it. All other types add unconditionally and ignore
        /// inputId, and an rType with no indexed missions does nothing.
        /// </summary>
        public void addMissionCount(Dorvimex.Game.Utilities.MissionRequireType rType, int count = 1, string inputId = "")
        {
            if (typeToIdTable.ContainsKey(rType))
            {
                foreach (int id in typeToIdTable[rType].Keys)
                {
                    foreach (int mid in typeToIdTable[rType][id])
                    {
                        // The index is only read here; a record must also still exist in
                        // recordTable and be enabled, so disabled records keep their progress
                        // frozen.
                        if (recordTable.ContainsKey(id) && recordTable[id].ContainsKey(mid) && recordTable[id][mid].isEnable)
                        {
                            if(rType == Dorvimex.Game.Utilities.MissionRequireType.ObtainItemCount || 
                               rType == Dorvimex.Game.Utilities.MissionRequireType.SpendItemCount ||
                               rType == Dorvimex.Game.Utilities.MissionRequireType.BuyMerchantItemCount ||
                               rType == Dorvimex.Game.Utilities.MissionRequireType.TargetHeroIncreaseFightPower || 
                               rType == Dorvimex.Game.Utilities.MissionRequireType.TargetHeroIncreaseEquip || 
                               rType == Dorvimex.Game.Utilities.MissionRequireType.TargetHeroIncreaseLevel ||
                               rType == Dorvimex.Game.Utilities.MissionRequireType.TargetHeroIncreaseRank ||
                               rType == Dorvimex.Game.Utilities.MissionRequireType.TargetHeroIncreaseStar ||
                               rType == Dorvimex.Game.Utilities.MissionRequireType.SpecificCampaignVictoryCount )
                            {
                                try
                                {
                                    // Example: an ObtainItemCount mission with requireParams[0]
                                    // "5" gains 3 when called with count 3 and inputId "5", but
                                    // nothing with inputId "6". A params list that cannot be
                                    // indexed throws, the exception is caught, and progress stays
                                    // unchanged.
                                    string missionItemId = recordTable[id][mid].excelData.requireParams[0];
                                    if(missionItemId == inputId)
                                    {
                                        recordTable[id][mid].progressCount += count;
                                    }
                                }
                                catch (Exception)
                                {
                                    
                                }
                            }
                            else if(rType == Dorvimex.Game.Utilities.MissionRequireType.TargetRaidBossLevel)
                            {
                                string raidBossId = recordTable[id][mid].excelData.requireParams[0];
                                if (raidBossId == inputId)
                                {
                                    // Assignment, not addition: reporting 7 after 9 sets progress
                                    // back to 7, so the latest reported value wins.
                                    recordTable[id][mid].progressCount = count;
                                }
                            }
                            else
                            {
                                recordTable[id][mid].progressCount += count;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores the record under its xopId and missionId, then indexes it by its mission's
        /// require type. If a record with the same keys already exists, the stored one is kept and
        /// the new object never enters recordTable, although the index entry is still added; the
        /// HashSet keeps that entry single. A record whose mission has no static data is stored but
        /// not indexed, so addMissionCount never advances it.
        /// </summary>
        public void addRecord(MissionRecordDBEntity record)
        {
            if (!this.recordTable.ContainsKey(record.xopId))
            {
                this.recordTable.Add(record.xopId, new Dictionary<int, MissionRecordDBEntity>());
            }
            if (!this.recordTable[record.xopId].ContainsKey(record.missionId))
            {
                this.recordTable[record.xopId].Add(record.missionId, record);
            }
            if (record.excelData != null)
            {
                if (!this.typeToIdTable.ContainsKey(record.excelData.missionRequireType))
                {
                    this.typeToIdTable.Add(record.excelData.missionRequireType, new Dictionary<int, HashSet<int>>());
                }
                if (!this.typeToIdTable[record.excelData.missionRequireType].ContainsKey(record.xopId))
                {
                    this.typeToIdTable[record.excelData.missionRequireType].Add(record.xopId, new HashSet<int>());
                }
                this.typeToIdTable[record.excelData.missionRequireType][record.xopId].Add(record.missionId);
            }
        }

        /// <summary>
        /// Rebuilds typeToIdTable from recordTable, which is needed after protobuf deserialization
        /// because the index is not serialized; it also makes sure bucket 0 exists and is non-null.
        /// It only adds to the index, and repeated calls add nothing new because the innermost sets
        /// ignore duplicates. Entries are indexed under the outer dictionary key, not the record's
        /// own xopId field.
        /// </summary>
        public void reAddAllRecord()
        {
            if(recordTable == null)
            {
                recordTable = new Dictionary<int, Dictionary<int, MissionRecordDBEntity>>();
            }
            if (!this.recordTable.ContainsKey(0))
            {
                this.recordTable.Add(0, new Dictionary<int, MissionRecordDBEntity>());
            }
            else if (this.recordTable[0] == null)
            {
                this.recordTable[0] = new Dictionary<int, MissionRecordDBEntity>();
            }
            foreach (var recordRow in recordTable)
            {
                foreach (var record in recordRow.Value)
                {
                    MissionRecordDBEntity item = record.Value;
                    if (item.excelData != null)
                    {
                        if (!this.typeToIdTable.ContainsKey(item.excelData.missionRequireType))
                        {
                            this.typeToIdTable.Add(item.excelData.missionRequireType, new Dictionary<int, HashSet<int>>());
                        }
                        if (!this.typeToIdTable[item.excelData.missionRequireType].ContainsKey(recordRow.Key))
                        {
                            this.typeToIdTable[item.excelData.missionRequireType].Add(recordRow.Key, new HashSet<int>());
                        }
                        this.typeToIdTable[item.excelData.missionRequireType][recordRow.Key].Add(item.missionId);
                    }
                }
            }
        }


        //
        // Count
        //
        static Dictionary<string, int> stageTypeToIntTable = null;

        /// <summary>
        /// Reports a cleared stage by episode. The chapter's episodeId picks a per-category
        /// counter, then SpecificCampaignVictoryCount is advanced with the episodeId as inputId.
        /// Example: an "ElitePlus" chapter maps to 1 and adds count to EliteCount missions. A stage
        /// without a chapter changes nothing.
        /// </summary>
        public void finishStage(CampaignStageExcelEntity stage, int count = 1)
        {
            CampaignChapterExcelEntity chapter = stage.getChapterExcelEntity;

            if (chapter != null)
            {
                string eid = chapter.episodeId;
                if (eid != null)
                {
                    // The lookup table is static, so it is built once on first use and shared by
                    // every controller. Normal and NormalPlus both map to 0, Elite and ElitePlus
                    // to 1, and WeekDay to 2.
                    if (stageTypeToIntTable == null)
                    {
                        stageTypeToIntTable = new Dictionary<string, int>(5);
                        stageTypeToIntTable.Add("Normal", 0);
                        stageTypeToIntTable.Add("NormalPlus", 0);
                        stageTypeToIntTable.Add("Elite", 1);
                        stageTypeToIntTable.Add("ElitePlus", 1);
                        stageTypeToIntTable.Add("WeekDay", 2);
                    }
                    int eInt;
                    // An episodeId missing from the table skips the category counter only; the
                    // specific-campaign update below still runs.
                    if (stageTypeToIntTable.TryGetValue(eid, out eInt))
                    {
                        switch (eInt)
                        {
                            case 0:
                                addMissionCount(Dorvimex.Game.Utilities.MissionRequireType.NormalCount, count, string.Empty);
                                break;
                            case 1:
                                addMissionCount(Dorvimex.Game.Utilities.MissionRequireType.EliteCount, count, string.Empty);
                                break;
                            case 2:
                                addMissionCount(Dorvimex.Game.Utilities.MissionRequireType.WeekdayCount, count, string.Empty);
                                break;
                        }
                    }
                }
                // Sits outside the episodeId checks, so it runs for every stage whose chapter
                // resolves, whatever its episodeId.
                addMissionCount(Dorvimex.Game.Utilities.MissionRequireType.SpecificCampaignVictoryCount, count, chapter.episodeId);
            }
        }

        /// <summary>
        /// Id 0 counts as already finished, so a mission with no prerequisite passes. Otherwise the
        /// record must exist under xopId and be marked finished.
        /// </summary>
        public bool isFinished(int id, int xopId)
        {
            if (id == 0)
            {
                return true;
            }
            else
            {
                return recordTable.ContainsKey(xopId) && recordTable[xopId].ContainsKey(id) && recordTable[xopId][id].isFinished;
            }
        }


        /**
         * return true if NOT need dialog  <br/>
         * return false if need dialog <br/>
         */
        public bool finishMissionAndCheckNewMission(int id, int xopId, PlayerData pData)
        {
            // The first call on a record marks it finished and grants each bonus token through
            // GainItemGOP. A second call on an already finished record sets
            // isHighMonthlyCardFinished instead, and later calls change nothing, so rewards are
            // granted only on the first transition.
            if(recordTable.ContainsKey(xopId) && recordTable[xopId].ContainsKey(id))
            {
                if(!recordTable[xopId][id].isFinished)
                {
                    recordTable[xopId][id].isFinished = true;
                    if(recordTable[xopId][id].excelData != null && recordTable[xopId][id].excelData.bonusTokenList != null)
                    {
                        foreach(var item in recordTable[xopId][id].excelData.bonusTokenList)
                        {
                            GainItemGOP gop = new GainItemGOP(item);
                            gop.execute(pData);
                        }
                    }
                }
                else if(!recordTable[xopId][id].isHighMonthlyCardFinished)
                {
                    recordTable[xopId][id].isHighMonthlyCardFinished = true;
                }
            }
            // Runs whether or not the record was found, so finishing a mission can immediately
            // create follow-up Daily or Normal missions under xopId 0. The list of created records
            // is not used here.
            this.recheckAllMission(pData);
            return false;
        }

        /// <summary>
        /// Creates records under xopId 0 for Daily and Normal missions not yet recorded, once
        /// their previous mission is finished and the level check passes, and returns only the newly
        /// created records.
        /// </summary>
        public List<MissionRecordDBEntity> recheckAllMission(PlayerData pData)
        {
            List<MissionRecordDBEntity> returnList = new List<MissionRecordDBEntity>();
            // Walks all static mission data on each call, so its cost grows with the mission table
            // rather than with the player's records.
            foreach (MissionExcelEntity item in MissionExcelManager.Instance.GetList)
            {
                if(item.missionType == MissionType.Daily || item.missionType == MissionType.Normal)
                {
                    bool isSuitId = false;
                    if(!this.recordTable.ContainsKey(0))
                    {
                        this.recordTable.Add(0, new Dictionary<int, MissionRecordDBEntity>());
                    }
                    // Missions that already have a record leave isSuitId false, so existing
                    // records are never recreated or reset.
                    if(!this.recordTable[0].ContainsKey(item.id))
                    {
                        if (item.requirePreviousMission == 0)
                        {
                            isSuitId = true;
                        }
                        else
                        {
                            // Example: mission 12 with requirePreviousMission 11 becomes eligible
                            // only after record 11 in bucket 0 is finished; a prerequisite
                            // recorded under another xopId does not count.
                            if(this.recordTable[0].ContainsKey(item.requirePreviousMission) && this.recordTable[0][item.requirePreviousMission].isFinished)
                            {
                                isSuitId = true;
                            }
                        }
                    }
                    // checkAvalible receives this controller, so its check can read records and
                    // history from it.
                    if (isSuitId && item.checkAvalible(pData, this))
                    {
                        MissionRecordDBEntity r = this.createNewRecord(item, pData, 0);
                        returnList.Add(r);
                    }
                }
            }
            return returnList;
        }


        /// <summary>
        /// Returns the stored record for (xopId, mission.id), or creates, stores and indexes a
        /// fresh one through createNewRecord.
        /// </summary>
        public MissionRecordDBEntity getOrCreateRecord(MissionExcelEntity mission, PlayerData pData, int xopId)
        {
            if(!recordTable.ContainsKey(xopId) || !recordTable[xopId].ContainsKey(mission.id))
            {
                return this.createNewRecord(mission, pData, xopId);
            }
            else
            {
                return this.recordTable[xopId][mission.id];
            }
        }

        /// <summary>
        /// Builds a record through DataFactoryBase with zero progress, finished flags cleared and
        /// isEnable set, then stores and indexes it through addRecord. When the record already
        /// exists it is returned unchanged, after addRecord re-indexes it, which covers records
        /// loaded before the index was rebuilt.
        /// </summary>
        public MissionRecordDBEntity createNewRecord(MissionExcelEntity mission, PlayerData pData, int xopId)
        {
            if (!recordTable.ContainsKey(xopId) || !recordTable[xopId].ContainsKey(mission.id))
            {
                MissionRecordDBEntity r = DataFactoryBase.Instance.createMissionRecord(pData, pData.playerDBEntity);
                r.progressCount = 0;
                r.missionId = mission.id;
                r.isFinished = false;
                r.isEnable = true;
                r.isHighMonthlyCardFinished = false;
                r.xopId = xopId;
                this.addRecord(r);
                return r;
            }
            else
            {
                addRecord(recordTable[xopId][mission.id]);
                return recordTable[xopId][mission.id];
            }
        }

        /// <summary>
        /// Stores a history row under its type and paramId. If a row already exists for that pair,
        /// the existing row and its quantity are kept and the new one is dropped.
        /// </summary>
        public void addHistory(PlayerHistoryDBEntity history)
        {
            if (!historyTable.ContainsKey(history.historyType))
            {
                historyTable.Add(history.historyType, new Dictionary<int, PlayerHistoryDBEntity>());
            }

            Dictionary<int, PlayerHistoryDBEntity> tableData = historyTable[history.historyType];

            if (!tableData.ContainsKey(history.paramId))
            {
                tableData.Add(history.paramId, history);
            }
        }

        /// <summary>
        /// Accumulates quantity for (historyType, paramId) and creates the row on first use with
        /// quantity as its starting value. Example: adding 2 and then 1.5 for the same type and
        /// paramId leaves 3.5. paramId 0 is the bucket read by callers that omit paramId.
        /// </summary>
        public void addHistoryQuantity(PlayerData playerData, PlayerHistroyType historyType, int paramId = 0, float quantity = 1)
        {
            if (!historyTable.ContainsKey(historyType))
            {
                historyTable.Add(historyType, new Dictionary<int, PlayerHistoryDBEntity>());
            }

            Dictionary<int, PlayerHistoryDBEntity> tableData = historyTable[historyType];

            if (!tableData.ContainsKey(paramId))
            {
                PlayerHistoryDBEntity hisRow = DataFactoryBase.Instance.createHistoryDBEntity(playerData, playerData.playerDBEntity.playerKey);
                hisRow.historyType = historyType;
                hisRow.paramId = paramId;
                hisRow.quantity = quantity;
                tableData.Add(paramId, hisRow);
            }
            else
            {
                tableData[paramId].quantity = tableData[paramId].quantity + quantity;
            }
        }

        /// <summary>
        /// Returns 0 for an unknown type or paramId instead of throwing, so missing history reads
        /// as no progress.
        /// </summary>
        public float getHistoryCount(PlayerHistroyType historyType, int paramId = 0)
        {
            if (!historyTable.ContainsKey(historyType))
            {
                return 0;
            }

            if (!historyTable[historyType].ContainsKey(paramId))
            {
                return 0;
            }

            return historyTable[historyType][paramId].quantity;
        }
    }
}
