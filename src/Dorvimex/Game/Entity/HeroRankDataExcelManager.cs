/*
 * Manager for rank display rows, keyed by the rank number.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Game.Entity
{
	public class HeroRankDataExcelManager : DataWithIDManager<HeroRankDataExcelEntity, int>
	{
	}
}
