/*
 * Operation status: NotEnable at zero, then Working, Display and NotDisplay.
 */
namespace Dorvimex.Game.Utilities
{
	public enum XOperationStatus
	{
	    NotEnable = 0,
	    Working = 1,
	    Display = 2,
	    NotDisplay = 3,
	}
}
