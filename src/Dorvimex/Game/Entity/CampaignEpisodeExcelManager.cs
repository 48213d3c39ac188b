/*
 * Singleton manager for episode rows that adds a filter by location over the base list.
 */
using Dorvimex.Core.Data;
using System.Collections.Generic;

namespace Dorvimex.Game.Entity
{
	public class CampaignEpisodeExcelManager : DataWithIDManager<CampaignEpisodeExcelEntity, string>
	{
		public CampaignEpisodeExcelManager()
		{

		}

		public static CampaignEpisodeExcelManager Instance = new CampaignEpisodeExcelManager();

		/// <summary>
		/// Uses exact, case-sensitive string equality and keeps the base list's order. It returns a
		/// new list, which is empty when nothing matches.
		/// </summary>
		public List<CampaignEpisodeExcelEntity> getEpisodeByLocation(string location)
		{
			List<CampaignEpisodeExcelEntity> resultList = new List<CampaignEpisodeExcelEntity>();
			List<CampaignEpisodeExcelEntity> allList = GetList;
			for(int i = 0; i < allList.Count; i++){
				if(allList[i].location == location){
					resultList.Add(allList[i]);
				}
			}
			return resultList;
		}
	}
}
