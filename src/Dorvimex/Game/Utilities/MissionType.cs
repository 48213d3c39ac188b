/*
 * Mission kinds: Normal and Daily, plus XOperation variants at two and three.
 */
namespace Dorvimex.Game.Utilities
{
	public enum MissionType
	{
	    Normal = 0,
	    Daily = 1,

		XOperationNormal = 2,
	    XOperationDaily = 3,
	}
}
