/*
 * Display material for items: None, Bling or Rainbow, numbered zero to two.
 */
namespace Dorvimex.Game.Utilities
{
	public enum ItemShowMaterialType
	{
	    None = 0,
	    Bling = 1,
	    Rainbow = 2,
	}
}
