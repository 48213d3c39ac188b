/*
 * Stage progress states, with lowercase cleared at zero as the default.
 */
namespace Dorvimex.Game.Utilities
{
	public enum StageProgressState
	{
	    cleared = 0,
	    Newest = 1,
	    OverProgress = 2,
	}
}
