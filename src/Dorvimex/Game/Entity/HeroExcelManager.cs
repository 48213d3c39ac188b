/*
 * Holds the loaded hero rows in one shared Instance and filters them right after the base loader
 * runs; getSceneLoadingHero then selects from the filtered list.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity
{
	public class HeroExcelManager : DataWithIDManager<HeroExcelEntity, int> {

        public static HeroExcelManager Instance = new HeroExcelManager ();

        /// <summary>
        /// Runs only when forced or not yet initialised, and otherwise returns false. After
        /// base.Init it rebuilds m_tbl and m_list, keeping only the first row per ID and only rows
        /// with isOpen true, in their original order. For example, open rows with IDs 1, 2, 1 keep
        /// the first 1 and the 2. A null m_list ends up as an empty list.
        /// </summary>
        protected override bool Init (bool forceInit = false)
        {
            if (forceInit || !m_inited) {
                var result = base.Init (forceInit);
                var keepList = new List<HeroExcelEntity>();
                if(m_list != null) {
                	m_tbl = new Dictionary<int, HeroExcelEntity> ();
                	for (int i = 0, imax = m_list.Count; i < imax; i++) {
	                    if(m_tbl.ContainsKey(m_list[i].ID) || m_list[i].isOpen == false) {
	                    	continue;
	                    }
	                    m_tbl[m_list[i].ID] = m_list [i];
	                    keepList.Add(m_list[i]);
	                }
                }
                m_list = new List<HeroExcelEntity>();
                m_list.AddRange(keepList);
                return result;
            }
            return false;
        }

		public List<HeroExcelEntity> getSceneLoadingHero()
		{
			List<HeroExcelEntity> result = new List<HeroExcelEntity>();
			var heroes = GetList;
			for(int i = 0; i < heroes.Count; i++) {
				if(heroes[i].isSceneLoading) {
					result.Add(heroes[i]);
				}
			}
			return result;
		}
    }
}
