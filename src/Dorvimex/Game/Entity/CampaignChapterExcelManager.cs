/*
 * Singleton manager for chapter rows. On top of the base lookup by ID, it keeps a per-episode
 * index of chapters ordered by chapterId. Init builds this index, AddDataByID keeps it current,
 * and getChaptersInOneEpisode reads from it, so the last two depend on Init having run first.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
	public class CampaignChapterExcelManager : DataWithIDManager<CampaignChapterExcelEntity, string>
	{
		public CampaignChapterExcelManager()
		{

		}

		public static CampaignChapterExcelManager Instance = new CampaignChapterExcelManager();

		/// <summary>
		/// Maps each episodeId to its chapters, keyed and ordered by chapterId. When one episode
		/// repeats a chapterId, the entity seen last wins.
		/// </summary>
		private Dictionary<string, SortedDictionary<int, CampaignChapterExcelEntity>> chapterTypeTable;
		protected override bool Init(bool forceInit = false)
		{
			bool result =  base.Init(forceInit);
			// The index is built on the first init and again on a forced one, from the reloaded list.
			if(chapterTypeTable == null || forceInit)
			{
				chapterTypeTable = new Dictionary<string, SortedDictionary<int, CampaignChapterExcelEntity>>();
				foreach(CampaignChapterExcelEntity entity in m_list){
					if(!chapterTypeTable.ContainsKey(entity.episodeId)){
						chapterTypeTable.Add(entity.episodeId, new SortedDictionary<int, CampaignChapterExcelEntity>());
					}
					chapterTypeTable[entity.episodeId][entity.chapterId] = entity;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the stored dictionary itself, so a caller that changes it also changes the
		/// index. An unknown episode gets a fresh empty dictionary instead.
		/// </summary>
		public SortedDictionary<int, CampaignChapterExcelEntity> getChaptersInOneEpisode(string episodeId)
		{
			if(chapterTypeTable.ContainsKey(episodeId)){
				return chapterTypeTable[episodeId];
			}else{
				return new SortedDictionary<int, CampaignChapterExcelEntity>();
			}
		}

		/// <summary>
		/// Adds the row to the base store and then to the index, creating the episode's dictionary
		/// on its first chapter.
		/// </summary>
		public override void AddDataByID(CampaignChapterExcelEntity value, string id)
		{
			base.AddDataByID(value, id);
			if(!chapterTypeTable.ContainsKey(value.episodeId)){
				chapterTypeTable.Add(value.episodeId, new SortedDictionary<int, CampaignChapterExcelEntity>());
			}
			chapterTypeTable[value.episodeId][value.chapterId] = value;
		}
	}
}
