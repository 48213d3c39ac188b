/*
 * Manager for hero property rows, keyed by their string id.
 */
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
	public class HeroPropertyExcelManager : DataWithIDManager<HeroPropertyExcelEntity, string>
	{
	}
}
