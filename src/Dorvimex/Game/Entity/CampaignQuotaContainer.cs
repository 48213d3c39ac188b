/*
 * Keeps a player's campaign quota records in a four-level nested dictionary and returns the record
 * that applies to a given stage. setData fills the table from stored entities. getData resolves
 * the stage from the stage excel data and asks getChapterTable for the matching chapter
 * dictionary, which creates any missing levels on the way. It then either returns the stored
 * record after a refresh-rule check or builds a new one. Stages whose quota is chapter-wide share
 * one record stored under stage key 0. The checkStagePassed overloads read the player's star
 * container, not this table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Factory;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class CampaignQuotaContainer
    {
        //XOPID,episodeId,chapterId,stageId
        [ProtoMember(10)]
        public Dictionary<int,Dictionary<string, Dictionary<int, Dictionary<int, CampaignQuotaDBEntity>>>> dataTable = new Dictionary<int, Dictionary<string, Dictionary<int, Dictionary<int, CampaignQuotaDBEntity>>>>();

        public CampaignQuotaContainer()
        {
        }

        public CampaignQuotaContainer(ICollection<CampaignQuotaDBEntity> datas)
        {
            setData(datas);
        }

        /// <summary>
        /// Adds or replaces entries without clearing the table, so calling it twice merges, and a
        /// later entity with the same four keys overwrites the earlier one. The keys come from the
        /// entity's derived properties: a Chapter-type row has no stage excel entry, so its stageId
        /// is 0, the same key getData uses for chapter-wide quotas.
        /// </summary>
        public void setData(ICollection<CampaignQuotaDBEntity> datas)
        {
            foreach (CampaignQuotaDBEntity data in datas)
            {
                if (!dataTable.ContainsKey(data.xopId))
                {
                    dataTable.Add(data.xopId,new Dictionary<string, Dictionary<int, Dictionary<int, CampaignQuotaDBEntity>>>());
                }
                if (!dataTable[data.xopId].ContainsKey(data.episodeId))
                {
                    dataTable[data.xopId].Add(data.episodeId, new Dictionary<int, Dictionary<int, CampaignQuotaDBEntity>>());
                }

                if (!dataTable[data.xopId][data.episodeId].ContainsKey(data.chapterId))
                {
                    dataTable[data.xopId][data.episodeId].Add(data.chapterId, new Dictionary<int, CampaignQuotaDBEntity>());
                }
                dataTable[data.xopId][data.episodeId][data.chapterId][data.stageId] = data;
            }
        }


        /// <summary>
        /// Both lookup overloads only turn their arguments into a stage excel entry; an unknown
        /// stage reaches the entry-taking overload as null, which returns null.
        /// </summary>
        public CampaignQuotaDBEntity getData(string episodeId,int chapter, int stage, PlayerData playerData)
        {
            CampaignStageExcelEntity stageEntity =  CampaignStageExcelManager.Instance.getStage(episodeId,chapter,stage);

            return getData(stageEntity, playerData);
        }

        public CampaignQuotaDBEntity getData(string stageId ,PlayerData playerData)
        {
            CampaignStageExcelEntity stageEntity = CampaignStageExcelManager.Instance.getStage(stageId);

            return getData(stageEntity, playerData);
        }

        /// <summary>
        /// Returns the quota record for a stage and may create or reset it as a side effect. The
        /// replay type picks the key inside the chapter dictionary: ByStage uses the stage's
        /// stageId, ByChapter uses 0, and other types keep stageId.
        /// </summary>
        public CampaignQuotaDBEntity getData(CampaignStageExcelEntity stageExcel ,PlayerData playerData)
        {
            if (stageExcel == null)
            {
                return null;
            }
            var id = stageExcel.stageId;

            var chapterTable = getChapterTable(stageExcel.episodeId, stageExcel.getChapterExcelEntity.chapterId, playerData);

            if (stageExcel.campaignReplayAbleType == CampaignReplayAbleType.ByStage)
            {
                id = stageExcel.stageId;
            }else if(stageExcel.campaignReplayAbleType == CampaignReplayAbleType.ByChapter)
            {
                id = 0;
            }

            CampaignQuotaDBEntity r = null;

            // With no record yet, quota-limited types get a factory-built record that is stored in
            // the chapter dictionary and filled to full quota. NoLimit and 0 get a bare record
            // that is never stored, so each call returns a fresh one.
            if (!chapterTable.ContainsKey(id))
            {   
                if (stageExcel.campaignReplayAbleType != CampaignReplayAbleType.NoLimit &&
                    stageExcel.campaignReplayAbleType != 0)
                {
                    r = DataFactoryBase.Instance.createCampaignStage(playerData, playerData.playerDBEntity);
                    
                    chapterTable.Add(id, r);

                    if (stageExcel.campaignReplayAbleType == CampaignReplayAbleType.ByChapter)
                    {
                        // id and idType must be set before quota, because maximumQuota resolves
                        // the chapter through them; with idType still at Stage and a chapter ID,
                        // it would look up a stage.
                        r.id = stageExcel.getChapterExcelEntity.ID;
                        r.idType = CampaignQuotaDBEntity.IdType.Chapter;
                        r.quota = r.maximumQuota;
                    }else if(stageExcel.campaignReplayAbleType == CampaignReplayAbleType.ByStage)
                    {
                        r.id = stageExcel.ID;
                        r.idType = CampaignQuotaDBEntity.IdType.Stage;
                        r.quota = r.maximumQuota;
                    }

                    // Stamping the current time makes the next call's refresh check start from
                    // this moment.
                    r.lastCheckDate = playerData.synchronizedNowTime;
                }
                else
                {
                    r = new CampaignQuotaDBEntity();
                    r.id = stageExcel.ID;
                    r.player = playerData.playerDBEntity;
                }
            }
            else
            {
                r = chapterTable[id];

                // getFirstEvent reports whether a refresh event falls between the last check and
                // now; when one does, the quota is refilled and refreshCount is cleared.
                DorvimexTuple<DateTime, string> dailyEvent = null;

                //초기화 요구됨
                if (GameDefinitions.Instance.PLAYER_FUNCTION_REFRESH_RULE.getFirstEvent(r.lastCheckDate, playerData.synchronizedNowTime, out dailyEvent))
                {
                    r.quota = r.maximumQuota;
                    r.refreshCount = 0;
                }

                // lastCheckDate advances on every read, so later calls check only the time after
                // this read.
                r.lastCheckDate = playerData.synchronizedNowTime;
            }


            return r;
        }

        //예외가 있을시 반환하는 Dictionary는 CampaignQuotaContainer에 적용되지 않음
        public Dictionary<int,CampaignQuotaDBEntity> getChapterTable(string episodeId, int chapter, PlayerData playerData)
        {
            // The chapter entry is found by indexing the episode's chapter collection with the
            // chapter number. With a XOPID of -1, records that getData adds to the returned
            // dictionary are gone once the call ends.
            CampaignChapterExcelEntity chapterExcel = CampaignChapterExcelManager.Instance.getChaptersInOneEpisode(episodeId)[chapter];

            var xopId = UtilitiesFunctions.GetChapterXopId(chapterExcel.ID, playerData);
            if (xopId == -1)
                return new Dictionary<int, CampaignQuotaDBEntity>();

            // Missing levels are created on the way down, so the returned dictionary is the live
            // one inside dataTable and additions to it persist.
            if (!dataTable.ContainsKey(xopId))
            {
                dataTable.Add(xopId, new Dictionary<string, Dictionary<int, Dictionary<int, CampaignQuotaDBEntity>>>());

            }

            if (!dataTable[xopId].ContainsKey(episodeId))
            {
                dataTable[xopId].Add(episodeId, new Dictionary<int, Dictionary<int, CampaignQuotaDBEntity>>());

            }

            if (!dataTable[xopId][episodeId].ContainsKey(chapter))
            {
                dataTable[xopId][episodeId].Add(chapter,new Dictionary<int, CampaignQuotaDBEntity>());

            }

            return dataTable[xopId][episodeId][chapter];
        } 

        /// <summary>
        /// A stage counts as passed when the player's star record for it exists and has more than
        /// zero stars.
        /// </summary>
        public bool checkStagePassed(string episodeId, int chapterId, int stageId, PlayerData playerData)
        {
            var star = playerData.starContainer.getData(episodeId, chapterId, stageId, playerData);

            if( star != null && star.star > 0)
            {
                return true;  
            }

            return false;
        }
        
        public bool checkStagePassed(string id, PlayerData playerData)
        {
            // A stage id with no excel entry reports not passed instead of failing.
            var stage = CampaignStageExcelManager.Instance.GetDataByID(id);
            if(stage == null)
            {
                return false;
            }
            var star = playerData.starContainer.getData(stage.episodeId, stage.getChapterExcelEntity.chapterId, stage.stageId, playerData);

            if (star != null && star.star > 0)
            {
                return true;
            }

            return false;
        }
    }
}
