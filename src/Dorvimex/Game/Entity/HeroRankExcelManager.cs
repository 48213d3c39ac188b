/*
 * Indexes hero rank rows by hero and then by rank after loading, so callers can fetch a given rank
 * or the highest one for a hero through the shared Instance.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;
using System.Linq;
using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Game.Entity
{
	public class HeroRankExcelManager : DataWithIDManager<HeroRankExcelEntity, int>
	{
		public static HeroRankExcelManager Instance = new HeroRankExcelManager ();
        public Dictionary<int, SortedDictionary<int, HeroRankExcelEntity>> heroRankMatchDict = new Dictionary<int, SortedDictionary<int, HeroRankExcelEntity>>();

        /// <summary>
        /// The index is cleared on every call and refilled from GetList only when base.Init reports
        /// success. The first row for each heroId and rank pair wins, and later duplicates are
        /// ignored.
        /// </summary>
        protected override bool Init (bool forceInit = false)
        {
            var result = base.Init(forceInit);
            heroRankMatchDict = new Dictionary<int, SortedDictionary<int, HeroRankExcelEntity>>();
            if(result) {
                foreach(var entity in this.GetList) {
                    if(!heroRankMatchDict.ContainsKey(entity.heroId)) {
                        heroRankMatchDict.Add(entity.heroId, new SortedDictionary<int, HeroRankExcelEntity>());
                    }
                    if(!heroRankMatchDict[entity.heroId].ContainsKey(entity.rank)) {
                        heroRankMatchDict[entity.heroId].Add(entity.rank, entity);
                    }
                }
            }
            return result;
        }

        public HeroRankExcelEntity getHeroRankEntity(int heroId, int rank) {
            if(heroRankMatchDict.ContainsKey(heroId) && heroRankMatchDict[heroId].ContainsKey(rank)) {
                return heroRankMatchDict[heroId][rank];
            }
            return null;
        }

        /// <summary>
        /// The inner SortedDictionary orders ranks ascending, so its last entry is the highest
        /// rank; ranks 1, 3 and 5 return the rank 5 row. An unknown heroId returns null.
        /// </summary>
        public HeroRankExcelEntity getMaxRankEntity(int heroId) {
            if(heroRankMatchDict.ContainsKey(heroId)) {
                return heroRankMatchDict[heroId].LastOrDefault().Value;
            }
            return null;
        }
    }

}
