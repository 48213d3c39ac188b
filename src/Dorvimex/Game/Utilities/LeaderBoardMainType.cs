/*
 * Selects whether a leaderboard ranks players (zero) or guilds (one).
 */
namespace Dorvimex.Game.Utilities
{
	public enum LeaderBoardMainType
	{
		Player = 0,
		Guild = 1,
	}
}
