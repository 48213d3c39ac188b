/*
 * Pairs a condition kind with string parameters, serialized so both can be set in the Inspector.
 * isConditionMeets and isForceClose each pass the whole object to a static checker that calls a
 * method named after the enum value. Nothing is cached, so each read checks the current game state
 * again.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;

/// <summary>
/// Each name here must also be the exact name of a public static method in both
/// TutorialConditionChecker and TutorialConditionForceCloseChecker, because both bind their methods
/// by name on first use; a value with no matching method makes their table build throw.
/// </summary>
public enum TutorialConditionEnum
{
    IsHeroInTeam, IsHeroNotInTeam, NotAllHeroInPattern,
    TemplateTeamFull, TemplateTeamNotFull,
    ExtendPanelExtend, ExtendPanelNotExtend,
    NowPanelName, NowPopUpName,
    CampaignClear, CampaignNotClear, OverLevel, UnderLevel,
    HeroRankEnough, HeroRankNotEnough,
    HeroStarEnough, HeroStarNotEnough, HeroLevelEnough, HeroLevelNotEnough,
    OverHeroNum, UnderHeroNum,
    NotEquip, HaveEquip, HaveAllEquip,
    ItemEnoughToGetStarUp, 
    HeroNotAtMaxLevel, FeedLevelChange, FeedLevelNotChange,
    NeverSeen, HaveSeen, NewFeatureOpen, TeamArrangeFrom,
    SkillLevelEnough, SkillLevelNotEnough,
    NowHeroDetailSubPanelName, NowHeroDetailNotSubPanelName,
    GachaPanelTurned, GachaPanelNotTurned,
    ToolTipShow, ToolTipNotShow,
    FarQuestEnable, FarQuestDisable,
    NowStageInfo,
    NowStageInfoWhenTeamArrange, NotStageInfoWhenTeamArrange,
    NowChapterWhenChooseDifficulty,
    TodayDailyIsNotAquire,
    XOPMonthIsNotSeenToday,
    XOPIsNotSeenToday,
    CampaignFeatureOpen,
    CurrentCampaignPanelSubName,
    IsResetFarQuestPanel,
    IsNotResetFarQuestPanel,
    CampaignPanelEpisodeId, //判斷當前所在關卡類型主畫面Episode的ID，傳入兩個參數  第二個參數可不傳入
    OverItemQuantity, UnderItemQuantity,
    EquipmentIsDetail, EquipmentIsNotDetail
}

[System.Serializable]
public class TutorialCondition
{
    public TutorialConditionEnum condition = TutorialConditionEnum.NowPanelName;
    /// <summary>
    /// Each condition reads these by position; numeric entries go through Int32.Parse and text
    /// entries are compared exactly, so the order and spelling must match what the condition
    /// expects.
    /// </summary>
    public string[] stringPara;

    public delegate bool ConditionDelegate(string[] pars);

    static Dictionary<TutorialConditionEnum, ConditionDelegate> conditionFuncTable;

    static TutorialCondition()
    {

    }

    public bool isConditionMeets
    {
        get { return TutorialConditionChecker.isConditionMeets(this); }
    }

    public bool isForceClose
    {
        get { return TutorialConditionForceCloseChecker.shouldForceClose(this); }
    }
}
