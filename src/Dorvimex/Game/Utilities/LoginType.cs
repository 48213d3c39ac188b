/*
 * Login methods: Quick at zero as the default, or Facebook at one.
 */
namespace Dorvimex.Game.Utilities
{
	public enum LoginType
	{
	    Quick = 0,
	    Facebook = 1,
	}
}
