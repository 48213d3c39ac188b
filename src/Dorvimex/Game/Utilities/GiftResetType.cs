/*
 * Four reset rules for gifts, with None at zero as the default.
 */
namespace Dorvimex.Game.Utilities
{
	public enum GiftResetType
	{
	    None = 0,
	    KDays = 1,
	    KMonth = 2,
	    ByWeekday = 3,
	}
}
