/*
 * Groups the campaign stage rows held by the base manager into per-chapter tables sorted by stage
 * number, and numbers the Normal, non-extra stages in list order as missions. Init builds these
 * indexes once, while stageTable is still null; getStagesInOneChapter, AddDataByID and
 * removeDataByCSID all read stageTable, so they depend on Init having run first. AddDataByID and
 * the remove methods keep stageTable in step with the base table, but they leave the mission
 * tables as Init built them. The query methods filter stages by chapter, episode, drop item or
 * reward. getChapterStagesAsBlock splits a chapter into consecutive display blocks.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using System.Linq;

namespace Dorvimex.Game.Entity
{
    public class CampaignStageExcelManager : DataWithIDManager<CampaignStageExcelEntity, string>
    {
        /// <summary>
        /// Maps chapterId to a map of stageId to stage. The inner map is sorted by stageId, so
        /// looping over it follows stage order.
        /// </summary>
        private Dictionary<string, SortedDictionary<int, CampaignStageExcelEntity>> stageTable;
        /// <summary>
        /// Maps a stage ID to its 1-based mission number. Only Normal, non-extra stages get a
        /// number, and they are counted in m_list order.
        /// </summary>
        private Dictionary<string, int> stageMissionIndexTable = new Dictionary<string, int>();
        /// <summary>
        /// Maps a mission number to its stage, only for numbered stages that have
        /// stageCompleteItems. The keys can skip numbers, and Init adds them in ascending order.
        /// </summary>
        private Dictionary<int, CampaignStageExcelEntity> stageMissionTable = new Dictionary<int, CampaignStageExcelEntity>();


        public static CampaignStageExcelManager Instance = new CampaignStageExcelManager();

        /// <summary>
        /// The indexes are built only while stageTable is null, so a later forced base Init does
        /// not rebuild them. Dictionary.Add throws if two Normal, non-extra rows share an ID.
        /// </summary>
        protected override bool Init(bool forceInit = false)
        {
			int missionIndex = 0;
            bool inited = base.Init(forceInit);
            if (stageTable == null)
            {
                stageTable = new Dictionary<string, SortedDictionary<int, CampaignStageExcelEntity>>();
                foreach (var _stage in m_list)
                {
                    if (!stageTable.ContainsKey(_stage.chapterId))
                    {
                        stageTable.Add(_stage.chapterId, new SortedDictionary<int, CampaignStageExcelEntity>());
                    }
                    // A later row with the same chapter and stage number replaces the earlier one.
                    stageTable[_stage.chapterId][_stage.stageId] = _stage;

                    if (_stage.episodeId == "Normal" && !_stage.isExtra)
                    {
                        // Example: Normal rows A, B (extra) and C get A=1 and C=2, and B is
                        // skipped.
                        missionIndex += 1;

                        stageMissionIndexTable.Add(_stage.ID, missionIndex);

                        if (_stage.stageCompleteItems != null && _stage.stageCompleteItems.Count > 0)
                            stageMissionTable.Add(missionIndex, _stage);
                    }
                }
            }

            return inited;
        }

        /// <summary>
        /// Returns the stored sorted map itself for a known chapter, so changing it changes the
        /// index. An unknown chapter gets a new empty map.
        /// </summary>
        public SortedDictionary<int,CampaignStageExcelEntity> getStagesInOneChapter(string chapter)
        {
            if (stageTable.ContainsKey(chapter))
            {
                return stageTable[chapter];
            }
            return new SortedDictionary<int, CampaignStageExcelEntity>();
        }
        /// <summary>
        /// Walks the stages in stage order and closes a block after any stage that is not NoLimit,
        /// has clearBonusItems, or is the last one. A change of replay type also closes any open
        /// block before the current stage is added. Example: 1 NoLimit, 2 NoLimit with a bonus, 3
        /// limited, 4 NoLimit and last gives [1,2], [3], [4].
        /// </summary>
        public List<List<CampaignStageExcelEntity>> getChapterStagesAsBlock(string chapter)
        {
            var _chapterStages = getStagesInOneChapter(chapter);
            var _blockList = new List<List<CampaignStageExcelEntity>>();

            if (_chapterStages != null && _chapterStages.Count > 0)
            {
                var _encapsulate = false;
                // Seeding from the first stage keeps the first stage from causing a split.
                var replayAbleType = _chapterStages.Values.First().campaignReplayAbleType;
                List<CampaignStageExcelEntity> _block = new List<CampaignStageExcelEntity>();
                foreach (var _stage in _chapterStages)
                {
                    // Checking Count avoids adding an empty block when the previous stage already
                    // closed one.
                    if (replayAbleType != _stage.Value.campaignReplayAbleType && _block.Count > 0)
                    {
                        //encapsulate stages before...
                        var _tmpBlock = _block;
                        _blockList.Add(_tmpBlock);
                        _block = new List<CampaignStageExcelEntity>();
                    }
                    replayAbleType = _stage.Value.campaignReplayAbleType;

                    if (_stage.Value.campaignReplayAbleType != CampaignReplayAbleType.NoLimit)
                    {
                        //replayble不能encap
                        _encapsulate = true;
                    }
                    else if (_stage.Value.clearBonusItems != null && _stage.Value.clearBonusItems.Count > 0)
                    {
                        _encapsulate = true;
                    }
                    else if (_stage.Key == _chapterStages.Keys.Last())
                    {
                        _encapsulate = true;
                    }

                    _block.Add(_stage.Value);

                    if (_encapsulate)
                    {
                        var _tmpBlock = _block;
                        _blockList.Add(_tmpBlock);
                        _block = new List<CampaignStageExcelEntity>();

                        _encapsulate = false;
                    }
                }
            }
            return _blockList;
        }

        /// <summary>
        /// Builds the key as episode_chapter_stage, for example ("N", 1, 3) gives "N_1_3", and
        /// looks it up through the static Instance rather than this object.
        /// </summary>
        public CampaignStageExcelEntity getStage(string episode, int chapter, int stage)
        {
            return Instance.GetDataByID(episode + "_" + chapter + "_" + stage);
        }

        public CampaignStageExcelEntity getStage(string stageFullId)
        {
            return Instance.GetDataByID(stageFullId);
        }

        /// <summary>
        /// Scans every stage in list order. displayDropItems must be non-null on each stage,
        /// because Contains is called on it directly.
        /// </summary>
        public List<CampaignStageExcelEntity> getStagesDropItem(int itemId)
        {
            var _list = new List<CampaignStageExcelEntity>();
			foreach (var _stage in GetList)
            {
                if (_stage.displayDropItems.Contains(itemId))
                {
                    _list.Add(_stage);
                }
            }
            return _list;
        }

        /// <summary>
        /// Collects the chapter and stage keys first, because removeDataByCSID removes entries from
        /// the same sorted map, and removing while looping over it would break the loop.
        /// </summary>
        public void removeAllDataByCID(string chapterId)
        {
            List<DorvimexTuple<string,int> > removeItemList = new List<DorvimexTuple<string, int>>();
            if (stageTable.ContainsKey(chapterId))
            {
                foreach (var stage in stageTable[chapterId])
                {
                    removeItemList.Add(new DorvimexTuple<string, int>(chapterId, stage.Key));
                }
            }
            foreach (var item in removeItemList)
            {
                removeDataByCSID(item.item1, item.item2);
            }
        }

        /// <summary>
        /// Deletes the base entry under the key chapterId_stageId, then the stageTable entry. The
        /// chapter's map stays even when it becomes empty, and the mission tables are not changed.
        /// </summary>
        public void removeDataByCSID(string chapterId, int stageId)
        {
            DelDataByID(chapterId + "_" + stageId);

            if (stageTable.ContainsKey(chapterId))
            {
                if (stageTable[chapterId].ContainsKey(stageId))
                {
                    stageTable[chapterId].Remove(stageId);
                }
            }
        }

        /// <summary>
        /// Ignores the id argument and stores the row under chapterId_stageId. An existing row with
        /// the same ID is first removed by its chapter and stage, and then the new row goes into
        /// both stageTable and the base table.
        /// </summary>
        public override void AddDataByID(CampaignStageExcelEntity value, string id)
        {
            string _chapter = value.chapterId;
            int _stage      = value.stageId;

            if (!stageTable.ContainsKey(_chapter))
            {
                stageTable.Add(_chapter, new SortedDictionary<int, CampaignStageExcelEntity>());
            }

            if (m_tbl.ContainsKey(value.ID))
            {
                removeDataByCSID(value.chapterId, value.stageId);
            }

            stageTable[_chapter][_stage] = value;

            base.AddDataByID(value, _chapter + "_" + _stage);
        }

        /// <summary>
        /// Starts from the episode's stages and keeps those with clear-bonus items and non-empty
        /// bonus text. Each kept stage's chapter entity must also report the same episodeId.
        /// </summary>
        public List<CampaignStageExcelEntity> getBonusStageData(string episodeId)
        {
            List<CampaignStageExcelEntity> chapters = getStageByEpisode(episodeId);

            List<CampaignStageExcelEntity> bonusChapters = new List<CampaignStageExcelEntity>();
            for (int i = 0; i < chapters.Count; i++)
            {
                if (chapters[i].clearBonusItems != null && chapters[i].clearBonusItems.Count > 0 && chapters[i].getBonusText != null && chapters[i].getBonusText != string.Empty
                   && chapters[i].getChapterExcelEntity.episodeId == episodeId)
                    bonusChapters.Add(chapters[i]);
            }
            return bonusChapters;
        }

        /// <summary>
        /// Keeps the chapter's stages, in stage order, that have clear-bonus items and non-empty
        /// bonus text. An unknown chapter gives an empty list.
        /// </summary>
        public List<CampaignStageExcelEntity> getBonusStageDataByChapter(string chapter)
        {
            List<CampaignStageExcelEntity> stages = getStagesInOneChapter(chapter).Values.ToList();

            List<CampaignStageExcelEntity> bonusChapters = new List<CampaignStageExcelEntity>();
            for (int i = 0; i < stages.Count; i++)
            {
                if (stages[i].clearBonusItems != null && stages[i].clearBonusItems.Count > 0 && stages[i].getBonusText != null && stages[i].getBonusText != string.Empty)
                    bonusChapters.Add(stages[i]);
            }
            return bonusChapters;
        }

        /// <summary>
        /// A linear filter over GetList, so the result keeps list order.
        /// </summary>
        public List<CampaignStageExcelEntity> getStageByEpisode(string episodeId)
        {
            List<CampaignStageExcelEntity> chapters = GetList;

            List<CampaignStageExcelEntity> stages = new List<CampaignStageExcelEntity>();
            for (int i = 0; i < chapters.Count; i++)
            {
                if (chapters[i].episodeId == episodeId)
                    stages.Add(chapters[i]);
            }
            return stages;
        }

        /// <summary>
        /// Keeps stages, in stage order, that have stage-complete items and non-empty completion
        /// text.
        /// </summary>
        public List<CampaignStageExcelEntity> getStageCompleteDataByChapter(string chapter)
        {
            List<CampaignStageExcelEntity> stages = getStagesInOneChapter(chapter).Values.ToList();

            List<CampaignStageExcelEntity> completeItemStages = new List<CampaignStageExcelEntity>();
            foreach (var stage in stages)
            {
                if (stage.stageCompleteItems != null && stage.stageCompleteItems.Count > 0 && stage.getStageCompleteText != null && stage.getStageCompleteText != string.Empty)
                    completeItemStages.Add(stage);
            }
            return completeItemStages;
        }

        public int getMissionIndexById(string id)
        {
            // The indexer throws KeyNotFoundException for a stage that is not a Normal, non-extra
            // stage.
            return stageMissionIndexTable[id];
        }

        /// <summary>
        /// Returns the first key larger than index, taken in the order Init added the keys, which
        /// is ascending. Example: keys 2, 5, 9 give 9 for index 5 and 0 for index 9. Mission
        /// numbers start at 1, so 0 never names a mission.
        /// </summary>
        public int getNextMissionInexByNowIndex(int index)
        {
            foreach (var _tb in stageMissionTable)
            {
                if (_tb.Key > index)
                    return _tb.Key;
            }

            return 0;
        }

        public CampaignStageExcelEntity getMissionByIndex(int index)
        {
            // Throws KeyNotFoundException for a mission number whose stage has no stage-complete
            // items.
            return stageMissionTable[index];
        }
    }
}
