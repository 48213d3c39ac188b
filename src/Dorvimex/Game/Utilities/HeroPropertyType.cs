/*
 * Hero property kinds numbered one to four, with None at zero.
 */
namespace Dorvimex.Game.Utilities
{
	public enum HeroPropertyType
	{
	    None = 0,
	    HeroElement = 1,
	    HeroRarity = 2,
	    HeroType = 3,
	    HeroGender = 4,
	}
}
