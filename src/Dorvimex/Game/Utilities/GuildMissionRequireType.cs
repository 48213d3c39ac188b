/*
 * Guild mission requirement kinds: False and True at zero and one, the same as in
 * MissionRequireType, then counted or level requirements numbered two to eight.
 */
namespace Dorvimex.Game.Utilities
{
	public enum GuildMissionRequireType
	{
	    False = 0,
	    True = 1,
	    ContributeCount = 2,
	    DungeonCount = 3,
	    GuildLevel = 4,
	    ContributeMemberCount = 5,
	    MemberKillMinionMonsterCount = 6,
	    MemberKillBossMonsterCount = 7,
	    MemberLevel = 8,
	}
}
