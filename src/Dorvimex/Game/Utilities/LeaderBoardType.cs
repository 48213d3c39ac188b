/*
 * Leaderboard kinds grouped by tens: overall rankings at 0–3, then hero, raid boss, payment, PVE,
 * coop, PVP, item and real-PVP groups. The guild entry stands alone at 101.
 */
namespace Dorvimex.Game.Utilities
{
	public enum LeaderBoardType
	{
	    ArenaRanking = 0,
	    TotalFightPower = 1,
	    MaxHeroFightPower = 2,
	    RealPVPRanking = 3,

	    SpecificHeroFightPower = 11,
	    
	    SpecificRaidBossHighestLevel = 21,
	    TotalRaidBossDamagesInPeriod = 22,

	    TotalPayemntInPeriod = 31,

	    PVE_MaxChain = 41,
	    PVE_FeverCount = 42,
	    PVE_MaxSingleDamage = 43,
	    PVE_TotalDamage = 44,
	    PVE_CubeCount = 45,
	    
	    CoopCount = 51,

	    PVP1_TotalDamage = 61,
	    PVP2_TotalDamage = 62,

	    TotalItemGain = 71,
	    TotalItemUse = 72,

	    RealPVP_Exp = 81,

	    GuildLevelRanking = 101,
	}
}
