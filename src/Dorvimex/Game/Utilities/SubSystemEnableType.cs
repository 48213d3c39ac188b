/*
 * Display state of a subsystem: enabled, greyed out, or hidden.
 */
namespace Dorvimex.Game.Utilities
{
	public enum SubSystemEnableType
	{
	    Enable = 0,
	    DisableAndGrey = 1,
	    DisableAndDisappear = 2,
	}
}
