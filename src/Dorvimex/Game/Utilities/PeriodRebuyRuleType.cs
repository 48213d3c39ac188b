/*
 * Holds a single rebuy rule, CannotRebuy, which is also the default.
 */
namespace Dorvimex.Game.Utilities
{
	public enum PeriodRebuyRuleType
	{
		CannotRebuy = 0
	}
}
