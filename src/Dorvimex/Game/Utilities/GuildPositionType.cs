/*
 * Guild positions in rising order from None through AwaitForJoin to Master.
 */
namespace Dorvimex.Game.Utilities
{
	public enum GuildPositionType
	{
	    None = 0,
	    AwaitForJoin = 1,
	    Member = 2,
	    Elder = 3,
	    Master = 4,
	}
}
