/*
 * Stores star records for campaign stages in nested dictionaries keyed by xop id, episode id,
 * chapter id and stage id. It also tracks the last normal stage that has stars. `setData`
 * bulk-loads records and updates `curNormalStageId` for each record in enumeration order.
 * `getData` resolves a stage through the stage tables and reaches its chapter table through
 * `getChapterTable`. It creates a zero-star record for an unseen stage, so lookups also change the
 * container. `StarDBEntity` is stored in table "star" and recomputes its stage, chapter and
 * episode from `id` on every access.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Dorvimex.Game.Entity;
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Factory;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class StarContainer
    {
        [ProtoMember(10)]
        public Dictionary<int, Dictionary<string, Dictionary<int, Dictionary<int, StarDBEntity>>>> dataTable = new Dictionary<int, Dictionary<string, Dictionary<int, Dictionary<int, StarDBEntity>>>>();//< xopid, <episodeId, <chapterId, <stageId, starDbEntity >>>>
        /// <summary>
        /// Starts empty and changes only through `checkCurNormalStageId`.
        /// </summary>
        [ProtoMember(20)]
        public string curNormalStageId = string.Empty;
        public StarContainer()
        {
            
        }
        public StarContainer(ICollection<StarDBEntity> starData)
        {
            setData(starData);
            
        }
        public void setData(ICollection<StarDBEntity> starData)
        {
            // `episodeId`, `chapterId` and `stageId` are computed from each record's `id` through
            // the stage, chapter and episode properties. Records are filed under their stored
            // `xopId`.
            foreach (StarDBEntity data in starData)
            {
                if (!this.dataTable.ContainsKey(data.xopId))
                    this.dataTable.Add(data.xopId, new Dictionary<string, Dictionary<int, Dictionary<int, StarDBEntity>>>());
                if (!this.dataTable[data.xopId].ContainsKey(data.episodeId))
                    this.dataTable[data.xopId].Add(data.episodeId, new Dictionary<int, Dictionary<int, StarDBEntity>>());
                if (!this.dataTable[data.xopId][data.episodeId].ContainsKey(data.chapterId))
                    this.dataTable[data.xopId][data.episodeId].Add(data.chapterId, new Dictionary<int, StarDBEntity>());
                // Indexer assignment means a later record with the same four keys replaces an
                // earlier one.
                this.dataTable[data.xopId][data.episodeId][data.chapterId][data.stageId] = data;
                // Ends as the last qualifying record in enumeration order, which is not
                // necessarily the highest stage.
                checkCurNormalStageId(data.stage, data.star);
            }
        }

        public void checkCurNormalStageId(CampaignStageExcelEntity stage, int star)
        {
            // Only "Normal" non-extra stages with `star > 0` count. A zero-star record leaves the
            // previous value in place.
            if (stage.episodeId == "Normal" && !stage.isExtra && star > 0)
            {
                curNormalStageId = stage.ID;
            }

        }

        public StarDBEntity getData(string id, PlayerData playerData)
        {
            CampaignStageExcelEntity stage = CampaignStageExcelManager.Instance.GetDataByID(id);
            return getData(stage, playerData);
        }
        public StarDBEntity getData(string episodeId, int chapter, int stage, PlayerData playerData)
        {
            CampaignStageExcelEntity s = CampaignStageExcelManager.Instance.getStage(episodeId, chapter, stage);
            return getData(s, playerData);
        }
        public StarDBEntity getData(CampaignStageExcelEntity s, PlayerData playerData)
        {
            StarDBEntity res = null;
            // Returns null for a null stage, or when the chapter has no available xop id.
            if (s != null)
            {
                Dictionary<int, StarDBEntity> chapterTable = getChapterTable(s.episodeId, s.getChapterExcelEntity.chapterId, playerData);
                if (chapterTable == null)
                    return null;
                if (!chapterTable.ContainsKey(s.stageId))
                {
                    // A stage with no record gets a new record from the factory with `star = 0`.
                    // The record is stored in the chapter table, so later calls return this same
                    // instance.
                    res = DataFactoryBase.Instance.createStarRecord(playerData, playerData.playerDBEntity); 
                    res.id = s.ID;
                    res.star = 0;
                    res.xopId = UtilitiesFunctions.GetChapterXopId(s.chapterId, playerData);
                    chapterTable.Add(s.stageId, res);
                }
                return chapterTable[s.stageId];
            }
            return null;
        }
        public Dictionary<int, StarDBEntity> getChapterTable(string episodeId, int chapter, PlayerData playerData)
        {
            // The `chapter` argument indexes the episode's chapter collection. The xop id then
            // comes from that chapter entity's `ID`.
            CampaignChapterExcelEntity chapterEntity = CampaignChapterExcelManager.Instance.getChaptersInOneEpisode(episodeId)[chapter];
            int curAvailableId = UtilitiesFunctions.GetChapterXopId(chapterEntity.ID, playerData);
            // -1 stops here, before any dictionary level is created.
            if (curAvailableId == -1)
                return null;
            // Missing levels are created on demand. A call that gets past the -1 check always
            // leaves a chapter table in place, even if it is empty.
            if (!this.dataTable.ContainsKey(curAvailableId))
                this.dataTable.Add(curAvailableId, new Dictionary<string, Dictionary<int, Dictionary<int, StarDBEntity>>>());
            if (!this.dataTable[curAvailableId].ContainsKey(episodeId))
                this.dataTable[curAvailableId].Add(episodeId, new Dictionary<int, Dictionary<int, StarDBEntity>>());
            if(!this.dataTable[curAvailableId][episodeId].ContainsKey(chapter))
                this.dataTable[curAvailableId][episodeId].Add(chapter, new Dictionary<int, StarDBEntity>());
            return this.dataTable[curAvailableId][episodeId][chapter];
        }
    }

    /// <summary>
    /// Rows belong to a player through `playerKey`. `id` holds the stage ID that the computed
    /// properties resolve.
    /// </summary>
    [Table("star")]
    [ProtoContract]
    public class StarDBEntity
    {
        public StarDBEntity()
        {
        }

        [Key]
        [ProtoMember(10)]
        public int key { get; set; }


        [ForeignKey("playerKey")]
        public PlayerDBEntity playerDBEntity { get; set; }


        [Required]
        [ProtoMember(20)]
        public int playerKey { get; set; }

        [ProtoMember(30)]
        public string id { get; set; }

        [Required]
        [ProtoMember(35)]
        public int xopId { get; set; }


        /// <summary>
        /// Looked up from `xopId` on every access. It is neither stored nor serialized.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public XOperationBase xopBase
        {
            get { return XOperationBaseManager.Instance.GetDataByID(xopId); }
        }
        [ProtoMember(40)]
        public int star { get; set; }

        /// <summary>
        /// The chain stage, chapter and episode is recomputed on each read. These properties are
        /// neither mapped nor serialized, so they reflect the current tables and not saved data.
        /// </summary>
        [NotMapped]
        public CampaignStageExcelEntity stage => CampaignStageExcelManager.Instance.GetDataByID(id);
        [NotMapped]
        public int stageId => stage.stageId;
        [NotMapped]
        public CampaignChapterExcelEntity chapter => stage.getChapterExcelEntity;
        [NotMapped]
        public int chapterId => chapter.chapterId;
        [NotMapped]
        public CampaignEpisodeExcelEntity episode => chapter.getEpisodeExcelEntity;
        [NotMapped]
        public string episodeId => episode.episodeId;

    }
}
