/*
 * Four rarity tiers spaced five apart, N at zero up to UR at fifteen.
 */
namespace Dorvimex.Game.Utilities
{
	public enum HeroRarity
	{
	    N = 0,
	    R = 5,
	    SR = 10,
	    UR = 15,
	}
}
