/*
 * Three guild join policies, AllowAll at zero being the default value.
 */
namespace Dorvimex.Game.Utilities
{
	public enum GuildJoinType
	{
	    AllowAll = 0,
	    NotAllowAnyone = 1,
	    AgreementRequire = 2,
	}
}
