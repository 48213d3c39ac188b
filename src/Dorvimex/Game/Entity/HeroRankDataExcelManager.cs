using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.StackableSystem;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Core.Events;

namespace Dorvimex.Game.Entity
{
	/// <summary>
	/// Keyed by rank number alone, so one row per rank.
	/// </summary>
	public class HeroRankDataExcelManager : DataWithIDManager<HeroRankDataExcelEntity, int>
	{
	}
}
