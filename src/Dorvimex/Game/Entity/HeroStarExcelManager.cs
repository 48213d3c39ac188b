/*
 * Indexes hero star rows by hero and then by star after loading, so callers can look up one star
 * row or the highest star row for a hero through the shared Instance.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;
using System.Linq;
using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Game.Entity
{
	public class HeroStarExcelManager : DataWithIDManager<HeroStarExcelEntity, int>
	{
		public static HeroStarExcelManager Instance = new HeroStarExcelManager ();
        public Dictionary<int, SortedDictionary<int, HeroStarExcelEntity>> heroStarDict = new Dictionary<int, SortedDictionary<int, HeroStarExcelEntity>>();

        /// <summary>
        /// Clears the index on every call and refills it from GetList only when base.Init succeeds.
        /// For duplicate heroId and star pairs, the first row in list order is kept.
        /// </summary>
        protected override bool Init (bool forceInit = false)
        {
            var result = base.Init(forceInit);
            heroStarDict = new Dictionary<int, SortedDictionary<int, HeroStarExcelEntity>>();
            if(result) {
                foreach(var entity in this.GetList) {
                    if(!heroStarDict.ContainsKey(entity.heroId)) {
                        heroStarDict.Add(entity.heroId, new SortedDictionary<int, HeroStarExcelEntity>());
                    }
                    if(!heroStarDict[entity.heroId].ContainsKey(entity.star)) {
                        heroStarDict[entity.heroId].Add(entity.star, entity);
                    }
                }
            }
            return result;
        }

        public HeroStarExcelEntity getStarEntity(int heroId, int star) {
            if(heroStarDict.ContainsKey(heroId) && heroStarDict[heroId].ContainsKey(star)) {
                return heroStarDict[heroId][star];
            }
            return null;
        }

        /// <summary>
        /// Stars are sorted ascending, so the last entry is the highest star row; an unknown heroId
        /// returns null.
        /// </summary>
        public HeroStarExcelEntity getMaxStarEntity(int heroId) {
            if(heroStarDict.ContainsKey(heroId)) {
                return heroStarDict[heroId].LastOrDefault().Value;
            }
            return null;
        }
    }
}
