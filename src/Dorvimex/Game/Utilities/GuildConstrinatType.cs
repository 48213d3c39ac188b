/*
 * Guild constraints grouped by tens: level checks at 10–12, member-count checks at 20–22, None at
 * zero.
 */
namespace Dorvimex.Game.Utilities
{
	public enum GuildConstrinatType
	{
	    None = 0,
	    GuildMoreThanLevel  = 10,
	    GuildLessThanLevel  = 11,
	    GuildLevelRange  = 12,
	    GuildMoreThanMember  = 20,
	    GuildLessThanMember  = 21,
	    GuildMemberRange  = 22,
	}
}
