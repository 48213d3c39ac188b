/// <summary>
/// Tutorial condition codes with explicit values that strictly increase. Most are set ten apart,
/// while 115, 145, 253, 256, 425, 495 and 496 sit between those steps. Many come in adjacent
/// opposite pairs, such as OverLevel 20 and UnderLevel 30, or ToolTipShow 370 and ToolTipNotShow
/// 380. Several multiples of ten, for example 60, 90, 100, 150, 340 and 430, are unused. There is
/// no none member: the default 0 is CampaignClear, so an unset field reads as a real condition.
/// </summary>
public enum TutorialConditionEnum
{
    CampaignClear = 0,

    CampaignNotClear = 10,

    OverLevel = 20,

    UnderLevel = 30,

    HeroRankEnough = 40,

    HeroRankNotEnough = 50,

    OverHeroNum = 70,

    UnderHeroNum = 80,

    NotEquip = 110,

    HaveEquip = 115,

    HaveAllEquip = 120,

    ItemEnoughToGetStarUp = 130,

    NeverSeen = 140,

    HaveSeen = 145,

    NowPanelName = 160,

    ExtendPanelExtend = 170,

    ExtendPanelNotExtend = 180,

    TemplateTeamFull = 190,

    TemplateTeamNotFull = 200,

    NowPopUpName = 210,

    IsHeroInTeam = 220,

    IsHeroNotInTeam = 230,

    HeroStarEnough = 240,

    HeroStarNotEnough = 250,

    HeroLevelEnough = 253,

    HeroLevelNotEnough = 256,

    SkillLevelEnough = 260,

    SkillLevelNotEnough = 270,

    NowHeroDetailSubPanelName = 280,

    NowHeroDetailNotSubPanelName = 290,

    NewFeatureOpen = 300,

    HeroNotAtMaxLevel = 310,

    FeedLevelChange = 320,

    FeedLevelNotChange = 330,

    GachaPanelTurned = 350,

    GachaPanelNotTurned = 360,

    ToolTipShow = 370,

    ToolTipNotShow = 380,

    FarQuestEnable = 390,

    FarQuestDisable = 400,

    NowStageInfo = 410,

    NowStageInfoWhenTeamArrange = 420,

    NotStageInfoWhenTeamArrange = 425,

    TeamArrangeFrom = 440,

    NowChapterWhenChooseDifficulty = 450,

    TodayDailyIsNotAquire = 460,

    XOPMonthIsNotSeenToday = 470,

    CampaignFeatureOpen = 480,

    CurrentCampaignPanelSubName = 490,

    IsResetFarQuestPanel = 495,

    IsNotResetFarQuestPanel = 496,

    NotAllHeroInPattern = 500,

    CampaignPanelEpisodeId = 510,

    OverItemQuantity = 520,

    UnderItemQuantity = 530,

    XOPIsNotSeenToday = 540,

    EquipmentIsDetail = 550,

    EquipmentIsNotDetail = 560
}
