/*
 * Mission requirement kinds grouped by hundreds. Each hundred is a family: event and room counts
 * at 101–117, progress at 201–205, hero and item counts at 301–308, payment and upgrades at
 * 401–404, kills and clears at 501–505, roulette at 601–602, target hero goals at 701–806, then
 * campaign, raid boss, real PVP and history entries.
 */
namespace Dorvimex.Game.Utilities
{
	public enum MissionRequireType
	{
	    /// <summary>
	    /// False and True take zero and one, and GuildMissionRequireType uses the same numbers for
	    /// them.
	    /// </summary>
	    False = 0,
	    True = 1,
	    TimeEvent = 101,
	    NormalCount = 102,
	    EliteCount = 103,
	    GoldOrExpCount = 104,
	    WeekdayCount = 105,
	    IncreaseSkill = 106,
	    EnchantEquip = 107,
	    ArenaFightCount = 108,
	    MidasHandCount = 109,
	    GachaCount = 110,
	    FarQuestCount = 111,
	    GuildMercenary = 112,
	    MonthlyPaidBonus = 113,
	    HyperArenaFightCount = 114,
	    AdvMonthlyPaidBonus = 115,
	    HostCoopRoomCount = 116,
	    JoinCoopRoomCount = 117,
	    
	    /// <summary>
	    /// Value 203 is unused in this group, so the numbers are not consecutive.
	    /// </summary>
	    HeroRankCount = 201,
	    StageClear = 202,
	    PlayerLevel = 204,
	    TotalCampaignStar = 205,
	    HeroEquipItemCount = 301,
	    FinishDailyMissionCount = 302,
	    HeroCountWithStars = 303,
	    ObtainHeroSoulGemCount = 304,
	    ObtainItemCount = 305,
	    SpendItemCount = 306,
	    BuyEnergyCount = 307,
	    HeroCountWithLevel = 308,
	    PaymentForDiamondCount = 401,
	    TotalPaymentForDiamond = 402,
	    HeroLevelUpCount = 403,
	    HeroRankUpCount = 404,
	    KillMinionMonsterCount = 501,
	    KillBossMonsterCount = 502,
	    BuyMerchantItemCount = 503,
	    NormalClearCount = 504,
	    EliteClearCount = 505,
	    RouteleeCount = 601,
	    RouteleeTargetItem = 602,

	    TargetHeroStar = 701,
	    TargetHeroRank = 702,
	    TargetHeroLevel = 703,
	    TargetHeroFightPower = 704,
	    /// <summary>
	    /// These increase kinds cover the four target attributes at 701–704 and add Equip and
	    /// SkillLevel.
	    /// </summary>
	    TargetHeroIncreaseFightPower = 801,
	    TargetHeroIncreaseStar = 802,
	    TargetHeroIncreaseRank = 803,
	    TargetHeroIncreaseLevel = 804,
	    TargetHeroIncreaseEquip = 805,
	    TargetHeroIncreaseSkillLevel = 806,
	    
	    SpecificCampaignVictoryCount = 901,
	    
	    VictoryOtherPlayerRaidboss = 1001,
	    TargetRaidBossLevel = 1002,
	    
	    RealPVPFightCount = 1101,
	    RealPVPWinCount = 1102,
	    
	    /// <summary>
	    /// The history values 2002 to 2005 share their numbers with the members of
	    /// PlayerHistroyType.
	    /// </summary>
	    ObtainHeroSoulGemHistory = 2001,
	    FinishDailyMissionHistory = 2002,
	    ObtainItemHistory = 2003,
	    SpendItemHistory = 2004,
	    HeroLevelUpHistory = 2005,
	}
}
