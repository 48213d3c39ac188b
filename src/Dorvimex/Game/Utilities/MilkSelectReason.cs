/*
 * Selection reasons: FirstTime at zero, then product reasons stepping by ten up to 40.
 */
namespace Dorvimex.Game.Utilities
{
	public enum MilkSelectReason
	{
	    FirstTime = 0,

	    N_Product = 10,
	    M_Product = 20,

	    N_Plus_Product = 30,
	    M_Plus_Product = 40,
	}
}
