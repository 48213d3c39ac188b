/*
 * Two protobuf-net contract enums, one for the kinds of hero team and one for the categories of
 * player data. protobuf-net stores enum members by number, so existing numbers must not be changed
 * or reused.
 */
using ProtoBuf;
namespace Dorvimex.Game.Entity
{
    [ProtoContract(ImplicitFields = ImplicitFields.AllFields)]
    public enum HeroTeamType
    {
        None = 0,
        CampaignNormal = 1,
        CampaignElite = 2,
        PresetTeam = 3,
        ArenaAttack = 4,
        ArenaDefense = 5,
        FarQuestTeam = 6,
        GoldOrExp = 7,
        Weekday = 8,
        GuildDungeon = 9,
        /// <summary>
        /// Numbering jumps from 9 to 12, so 10 and 11 are unassigned.
        /// </summary>
        HyperArenaAttack = 12,
        HyperArenaDefense = 13,
        CoopBattle = 14,
        RealPVP = 15,
        /// <summary>
        /// GateKeeper sits apart at 100, well above the other team numbers.
        /// </summary>
        GateKeeper = 100,
    }
    
    [ProtoContract(ImplicitFields = ImplicitFields.AllFields)]
    public enum PlayerDataType
    {
        /// <summary>
        /// Values run without gaps from 0 to 41, so a new category would take the next number, 42.
        /// </summary>
        MemberData = 0,
        PlayerData = 1,
        ItemData = 2,
        HeroData = 3,
        MerchantData = 4,
        GachaData = 5,
        MailData = 6,
        CampaignQuotaData = 7,
        ArenaRecord = 8,
        GuildInfomation = 9,
        MissionInformation = 10,
        HeroTeamData = 11,
        FarQuestEnemy = 12,
        FarQuestChest = 13,
        VIPGiftRecord = 14,
        PlayerFlagData = 15,
        GuildMerchant = 16,
        GuildDungeonPerson = 17,
        Decoration = 18,
        ExceptionExchange = 19,
        PaymentLog = 20,
        RegisterPurchase = 21,
        GuardianChest = 22,
        CampaignChapterBonus = 23,
        RouletteData = 24,
        BuyableGiftRecord = 25,
        PeriodBonus = 26,
        AccumPayment = 27,
        StarContainer = 28,
        XO_OperationBase = 29,
        XO_ExchangeRecord = 30,
        XAnnoucement = 31,
        XO_DailyRecord = 32,
        XO_PaymentRecord = 33,
        XO_WeightedGiftRecord = 34,
        XO_PuzzleBonusRecord = 35,
        friendLeaderList = 36,
        campaignStarStatus = 37,
        MilkGift = 38,
        SigilData = 39,
        WeightedGift = 40,
        PaymentActivity = 41,
    }
}
