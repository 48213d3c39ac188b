/*
 * History kinds with no zero member, numbered 2002 to 2005 to match the MissionRequireType history
 * entries.
 */
namespace Dorvimex.Game.Utilities
{
	public enum PlayerHistroyType
	{
	    FinishDailyMission = 2002,
	    ObtainItem = 2003,
	    SpendItem = 2004,
	    HeroLevelUp = 2005

	}
}
