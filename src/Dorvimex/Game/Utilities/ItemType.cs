/*
 * Item kinds numbered one to fifteen, with None at zero and PlayerToken set apart at 99.
 */
namespace Dorvimex.Game.Utilities
{
	public enum ItemType
	{
	    None = 0,
	    Currency = 1,
	    Equipment = 2,
	    PlayerConsumable = 3,
	    FullHero = 4,
	    HeroSoulGem = 5,
	    EquipScrap = 6,
	    HeroConsumable = 7,
	    PlayerExp = 8,
	    PlayerEnergy = 9,
	    ItemOmniSoulGem = 10,
	    SellForGold = 11,
	    GuildExp = 12,
	    Ticket = 13,
	    SpecialConsumable = 14,
	    PlayerConsumable2 = 15,

	    /// <summary>
	    /// PlayerToken sits apart at 99, so 16 is the next free consecutive value.
	    /// </summary>
	    PlayerToken = 99,
	}
}
