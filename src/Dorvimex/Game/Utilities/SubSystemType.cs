/*
 * Subsystem identifiers numbered consecutively from zero to 49 with no gaps, so the next free
 * value is 50.
 */
namespace Dorvimex.Game.Utilities
{
	/// <summary>
	/// 子系統型態
	/// 需搭配SubSystemEnableType使用
	/// </summary>
	public enum SubSystemType 
	{
	    /// <summary>
	    /// NoConstraint holds zero, so an uninitialized SubSystemType field reads as NoConstraint.
	    /// </summary>
	    NoConstraint = 0,
	    MailBox = 1,
	    Gacha = 2,
	    HeroPage = 3,
	    ItemPage = 4,
	    CombinePage = 5,
	    MissionPage = 6,
	    DailyMissionPage = 7,
	    HeroEquip = 8,
	    HeroRank = 9,
	    HeroSkill = 10,
	    HeroStar = 11,
	    ChatPage = 12,
	    MidasHand = 13,
	    Payment = 14,
	    BuyEnergy = 15,
	    CampaignNormal = 16,
	    CampaignElite = 17,
	    ArenaPage = 18,
	    CampaignGoldOrExp = 19,
	    CampaignWeekday = 20,
	    FriendInvitePage = 21,
	    DataAlbumPage = 22,
	    DailyBonusPage = 23,
	    SpecialEventPage = 24,
	    EquipEnchantPage = 25,
	    GuildPage = 26,
	    FarQuestPage = 27,
	    TranformAllExceedSoulGem = 28,
	    TransformOmniToSoulGem = 29,
	    MerchantPage = 30,
	    HeroSort = 31,
	    RankingPage = 32,
		ActivityPage = 33,
		CampaignExp = 34,
	    RaidBoss = 35,
	    HyperArena = 36,
	    GuardianChest = 37,
	    Roulette = 38,
	    Gift = 39,
	    Enchantment = 40,
	    CampaignFunction = 41,
	    CoopBattle = 42,
	    TutorialMission = 43,
	    RealPVP = 44,
		SigilSystem = 45,
		LoginSevenDays = 46,
		News = 47,
	    PaymentActivity = 48,
	    Puzzle = 49,
	}
}
