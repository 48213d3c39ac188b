/*
 * Navigation targets: game areas numbered 1–11, then link and popup kinds at 20, 30, 40 and 50.
 * None is at zero.
 */
namespace Dorvimex.Game.Utilities
{
	public enum NavigationType
	{
	    None = 0,

	    XOperation = 1,
	    Campaign = 2,
	    GoldOrExp = 3,
	    Weekday = 4,
	    ExtraStage = 5,
	    Arena = 6,
	    FarQuest = 7,
	    Gacha = 8,
	    HeroPage = 9,
	    ItemPage = 10,
		Guild = 11,

	    HyperLink = 20,
	    PopUpLink = 30,
	    PanelLink = 40,
	    WeightedGiftActPopUp = 50
	}
}
