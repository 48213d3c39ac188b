/*
 * Database and protobuf entity for one campaign quota record, tracking remaining quota, refresh
 * count and last check time for either one stage or one chapter, as idType tells. Only the stored
 * fields are persisted. The stage, chapter, episode, replay type and maximum quota are looked up
 * from the excel managers on each access. The string id is read as a stage ID when idType is Stage
 * and as a chapter ID otherwise.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using ProtoBuf;
using UnityEngine;

namespace Dorvimex.Game.Entity
{
    [ProtoContract, Table("campaign")]
    public class CampaignQuotaDBEntity {
        /// <summary>
        /// These numeric values are what gets stored, so reordering them would change the meaning
        /// of saved rows.
        /// </summary>
        public enum IdType
        {
            Stage = 0,
            Chapter = 1
        }
        [Key]
        public int campaignKey { get; set; }

        [ForeignKey("playerKey")]
        public PlayerDBEntity player { get; set; }
        public int playerKey { get; set; }

        [ProtoMember(10), Required]
        public string id { get; set; }

        [ProtoMember(15), Required]
        public int xopId { get; set; }

        /// <summary>
        /// Looked up by xopId on every read.
        /// </summary>
        [NotMapped]
        public XOperationBase xopBase { get{ return XOperationBaseManager.Instance.GetDataByID(xopId); } }

        [ProtoMember(20), Required]
        public IdType idType { get; set; }

        
        [ProtoMember(40), Required]
        public DateTime lastCheckDate  { get; set; }

        [ProtoMember(50), Required]
        public int quota { get; set; }

        [ProtoMember(60), Required]
        public int refreshCount { get; set; }

        //이 스테이지의 리플레이 타입
        [NotMapped]
        public CampaignReplayAbleType replayAbleType
        {
            get
            {
                // Chapter rows have no stage entry, so they report ByChapter.
                if (stageExcel != null)
                {
                    return stageExcel.campaignReplayAbleType;
                }
                return CampaignReplayAbleType.ByChapter;
            }
        }

        //스테이지 ID를 가지고 있을 경우 에만 사용됩니다
        [NotMapped]
        public CampaignStageExcelEntity stageExcel
        {
            get
            {
                if (idType==IdType.Stage)
                    return CampaignStageExcelManager.Instance.GetDataByID(id);
                return null;
            }
        }

        //스테이지 ID를 가지고 있을 경우 에만 사용됩니다
        [NotMapped]
        public int stageId { get
            {
                if (stageExcel != null)
                {
                    return stageExcel.stageId;
                }
                return 0;
            } }

        //챕터 id를 가지고 있을 경우 해당 챕터를 가져옴
        //스테이지 ID를 가지고 있을 경우 스테이지의 챕터를 가져옴
        [NotMapped]
        public CampaignChapterExcelEntity chapterExcel
        {
            get
            {
                // For a Stage row with an unknown stage id, stageExcel is null and this
                // returns null.
                if (idType == IdType.Stage)
                    return this.stageExcel != null ? this.stageExcel.getChapterExcelEntity : null;
                return CampaignChapterExcelManager.Instance.GetDataByID(id);
            }
        }

        /// <summary>
        /// chapterId, episodeExcel and episodeId dereference chapterExcel without a null check, so
        /// they need id to resolve to a known stage or chapter.
        /// </summary>
        [NotMapped]
        public int chapterId {  get {
               return  chapterExcel.chapterId;
            }
        }



        [NotMapped]
        public CampaignEpisodeExcelEntity episodeExcel {
            get
            {
                return chapterExcel.getEpisodeExcelEntity;
            }
        }

        [NotMapped]
        public string episodeId
        {
            get
            {
                return episodeExcel.episodeId;
            }
        }
        /// <summary>
        /// Falls back to 0 when the chapter cannot be resolved, so a record filled from it starts
        /// with a quota of 0.
        /// </summary>
        public int maximumQuota
        {
            get
            {
                int r = 0;
                if(chapterExcel!=null)
                {
                    r = chapterExcel.maximumQuota;
                }
                return r;
            }
        }

        public CampaignQuotaDBEntity()
        {
        }
    }
}
