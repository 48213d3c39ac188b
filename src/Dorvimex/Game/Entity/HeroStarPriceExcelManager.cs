/*
 * Gives shared access to star price rows. getMaxEntity returns the last row, which is the highest
 * star only when rows are ordered by star, and null for an empty list.
 */
using Dorvimex.Core.Data;
using System.Linq;
using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Game.Entity
{
	public class HeroStarPriceExcelManager : DataWithIDManager<HeroStarPriceExcelEntity, int>
	{
		public static HeroStarPriceExcelManager Instance = new HeroStarPriceExcelManager ();

        public HeroStarPriceExcelEntity getMaxEntity() {
            return GetList.LastOrDefault();
        }
    }

}
