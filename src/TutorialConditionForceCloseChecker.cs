/*
 * Supplies TutorialCondition.isForceClose, using the same lazy, name-based dispatch table as
 * TutorialConditionChecker over the same enum. Every predicate here ignores its argument and game
 * state and returns a fixed value, so the answer depends only on the condition kind. The kinds
 * that answer true are CampaignNotClear, UnderLevel, HeroRankNotEnough, HeroStarEnough,
 * HeroStarNotEnough, HeroLevelNotEnough, UnderHeroNum, NeverSeen and SkillLevelNotEnough; all
 * others answer false.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public
static class TutorialConditionForceCloseChecker
{
    public delegate bool ConditionDelegate(TutorialCondition condi);

    static Dictionary<TutorialConditionEnum, ConditionDelegate> conditionFuncTable;

    static TutorialConditionForceCloseChecker()
    {

    }

    /// <summary>
    /// Builds its table on the first call in the same way as the meets checker. Each enum name
    /// therefore also needs a public static method here that takes a TutorialCondition and returns
    /// bool, or the build throws. Values outside the enum give false.
    /// </summary>
    public static bool shouldForceClose(TutorialCondition condi)
    {
        if (conditionFuncTable == null)
        {
            conditionFuncTable = new Dictionary<TutorialConditionEnum, ConditionDelegate>();
            string[] conditions = Enum.GetNames(typeof(TutorialConditionEnum));
            foreach (string cond in conditions)
            {
                TutorialConditionEnum theEnum = (TutorialConditionEnum)TutorialConditionEnum.Parse(typeof(TutorialConditionEnum), cond);
                MethodInfo methodInfo = typeof(TutorialConditionForceCloseChecker).GetMethod(theEnum.ToString());
                conditionFuncTable.Add(theEnum, (ConditionDelegate)Delegate.CreateDelegate(typeof(ConditionDelegate), methodInfo));
            }
        }
        if (!conditionFuncTable.ContainsKey(condi.condition))
        {
            return false;
        }
        return conditionFuncTable[condi.condition](condi);
    }

    #region 條件檢查函數

    /// <summary>
    /// Constant false, and the parameters are never read, so a condition of this kind never reports
    /// force-close.
    /// </summary>
    public static bool IsHeroInTeam(TutorialCondition condi)
    {
        return false;
    }
    public static bool IsHeroNotInTeam(TutorialCondition condi)
    {
        return false;
    }

    public static bool NotAllHeroInPattern(TutorialCondition condi)
    {
        return false;
    }


    public static bool TemplateTeamFull(TutorialCondition condi)
    {
        return false;
    }
    public static bool TemplateTeamNotFull(TutorialCondition condi)
    {
        return false;
    }

    public static bool ExtendPanelExtend(TutorialCondition condi)
    {
        return false;
    }
    public static bool ExtendPanelNotExtend(TutorialCondition condi)
    {
        return false;
    }

    public static bool NowPanelName(TutorialCondition condi)
    {
        return false;
    }

    public static bool NowPopUpName(TutorialCondition condi)
    {
        return false;
    }

    public static bool CampaignClear(TutorialCondition condi)
    {
        return false;
    }
    /// <summary>
    /// Constant true, whichever stage stringPara names and whatever its real progress is.
    /// </summary>
    public static bool CampaignNotClear(TutorialCondition condi)
    {
        return true;
    }

    public static bool OverLevel(TutorialCondition condi)
    {
        return false;
    }

    /// <summary>
    /// Constant true, so an UnderLevel condition reports force-close at any player level, while
    /// OverLevel above never does.
    /// </summary>
    public static bool UnderLevel(TutorialCondition condi)
    {
        return true;
    }

    public static bool HeroRankEnough(TutorialCondition condi)
    {
        return false;
    }

    /// <summary>
    /// Constant true, while HeroRankEnough above answers false.
    /// </summary>
    public static bool HeroRankNotEnough(TutorialCondition condi)
    {
        return true;
    }

    /// <summary>
    /// Both star predicates return true, so any star condition reports force-close whichever way
    /// the star comparison would go.
    /// </summary>
    public static bool HeroStarEnough(TutorialCondition condi)
    {
        return true;
    }

    public static bool HeroStarNotEnough(TutorialCondition condi)
    {
        return true;
    }

    public static bool HeroLevelEnough(TutorialCondition condi)
    {
        return false;
    }

    /// <summary>
    /// Constant true for the not-enough side, while HeroLevelEnough answers false.
    /// </summary>
    public static bool HeroLevelNotEnough(TutorialCondition condi)
    {
        return true;
    }

    public static bool OverHeroNum(TutorialCondition condi)
    {
        return false;
    }

    /// <summary>
    /// Constant true, so UnderHeroNum reports force-close at any hero count.
    /// </summary>
    public static bool UnderHeroNum(TutorialCondition condi)
    {
        return true;
    }

    public static bool NotEquip(TutorialCondition condi)
    {
        return false;
    }

    public static bool HaveEquip(TutorialCondition condi)
    {
        return false;
    }

    public static bool HaveAllEquip(TutorialCondition condi)
    {
        return false;
    }
    public static bool ItemEnoughToGetStarUp(TutorialCondition condi)
    {
        return false;
    }

    public static bool HeroNotAtMaxLevel(TutorialCondition condi)
    {
        return false;
    }

    public static bool FeedLevelChange(TutorialCondition condi)
    {
        return false;
    }

    /// <summary>
    /// Both feed-level predicates answer false, so neither feed condition ever reports force-close.
    /// </summary>
    public static bool FeedLevelNotChange(TutorialCondition condi)
    {
        return false;
    }

    /// <summary>
    /// Constant true for NeverSeen, while HaveSeen below answers false.
    /// </summary>
    public static bool NeverSeen(TutorialCondition condi)
    {
        return true;
    }

    public static bool HaveSeen(TutorialCondition condi)
    {
        return false;
    }

    public static bool NewFeatureOpen(TutorialCondition condi)
    {
        return false;
    }

    public static bool TeamArrangeFrom(TutorialCondition condi)
    {
        return false;
    }

    public static bool SkillLevelEnough(TutorialCondition condi)
    {
        return false;
    }

    /// <summary>
    /// Constant true, while SkillLevelEnough above answers false.
    /// </summary>
    public static bool SkillLevelNotEnough(TutorialCondition condi)
    {
        return true;
    }

    public static bool NowHeroDetailSubPanelName(TutorialCondition condi)
    {
        return false;
    }

    public static bool NowHeroDetailNotSubPanelName(TutorialCondition condi)
    {
        return false;
    }

    public static bool GachaPanelTurned(TutorialCondition condi)
    {
        return false;
    }

    public static bool GachaPanelNotTurned(TutorialCondition condi)
    {
        return false;
    }

    public static bool ToolTipShow(TutorialCondition condi)
    {
        return false;
    }

    public static bool ToolTipNotShow(TutorialCondition condi)
    {
        return false;
    }

    public static bool FarQuestEnable(TutorialCondition condi)
    {
        return false;
    }

    public static bool FarQuestDisable(TutorialCondition condi)
    {
        return false;
    }

    public static bool NowStageInfo(TutorialCondition condi)
    {
        return false;
    }

    public static bool NowStageInfoWhenTeamArrange(TutorialCondition condi)
    {
        return false;
    }

    public static bool NotStageInfoWhenTeamArrange(TutorialCondition condi)
    {
        return false;
    }
    public static bool NowChapterWhenChooseDifficulty(TutorialCondition condi)
    {
        return false;
    }

    public static bool TodayDailyIsNotAquire(TutorialCondition condi)
    {
        return false;
    }

    public static bool XOPMonthIsNotSeenToday(TutorialCondition condi)
    {
        return false;
    }
    public static bool XOPIsNotSeenToday(TutorialCondition condi)
    {
        return false;
    }

    public static bool CampaignFeatureOpen(TutorialCondition condi)
    {
        return false;
    }

    public static bool CurrentCampaignPanelSubName(TutorialCondition condi)
    {
        return false;
    }

    public static bool IsResetFarQuestPanel(TutorialCondition condi)
    {
        return false;
    }

    public static bool IsNotResetFarQuestPanel(TutorialCondition condi)
    {
        return false;
    }
    public static bool CampaignPanelEpisodeId(TutorialCondition condi)
    {
        return false;
    }

    public static bool OverItemQuantity(TutorialCondition condi)
    {
        return false;
    }
    public static bool UnderItemQuantity(TutorialCondition condi)
    {
        return false;
    }

    public static bool EquipmentIsDetail(TutorialCondition condi)
    {
        return false;
    }
    public static bool EquipmentIsNotDetail(TutorialCondition condi)
    {
        return false;
    }

    #endregion
}
