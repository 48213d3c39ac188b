/*
 * Evaluates a TutorialCondition against live game state by dispatching on its enum value to a
 * static predicate of the same name. The first call builds a table that maps every enum name to a
 * delegate over the matching public method, and later calls reuse it. Each predicate reads its
 * arguments from stringPara by position, parses numbers with Int32.Parse, and queries panel
 * singletons or the player data held by DataManager. Paired predicates such as OverLevel and
 * UnderLevel are written as negations of each other, so exactly one of such a pair holds.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.IngameData;

public
static class TutorialConditionChecker
{

    public delegate bool ConditionDelegate(TutorialCondition condi);

    static Dictionary<TutorialConditionEnum, ConditionDelegate> conditionFuncTable;

    static TutorialConditionChecker()
    {

    }

    /// <summary>
    /// Builds the table lazily on the first call; Enum.GetNames yields each name once, so Add never
    /// meets a duplicate key. Delegate.CreateDelegate throws if GetMethod finds no public method of
    /// that name or its signature differs from ConditionDelegate.
    /// </summary>
    public static bool isConditionMeets(TutorialCondition condi)
    {
        if (conditionFuncTable == null)
        {
            conditionFuncTable = new Dictionary<TutorialConditionEnum, ConditionDelegate>();
            string[] conditions = Enum.GetNames(typeof(TutorialConditionEnum));
            foreach (string cond in conditions)
            {
                TutorialConditionEnum theEnum = (TutorialConditionEnum)TutorialConditionEnum.Parse(typeof(TutorialConditionEnum), cond);
                MethodInfo methodInfo = typeof(TutorialConditionChecker).GetMethod(theEnum.ToString());
                conditionFuncTable.Add(theEnum, (ConditionDelegate)Delegate.CreateDelegate(typeof(ConditionDelegate), methodInfo));
            }
        }
        // Every enum name is added above, so this misses only for values cast from integers
        // outside the enum, and those count as not met.
        if (!conditionFuncTable.ContainsKey(condi.condition))
        {
            return false;
        }
        return conditionFuncTable[condi.condition](condi);
    }
    #region 條件檢查函數

    public static bool IsHeroInTeam(TutorialCondition condi)
    {
        return UI_TeamArrangePanel.Instance.checkInTeam(Int32.Parse(condi.stringPara[0]));
    }
    public static bool IsHeroNotInTeam(TutorialCondition condi)
    {
        return !IsHeroInTeam(condi);
    }

    /// <summary>
    /// True when the template team is not full; otherwise true as soon as one listed hero is
    /// missing from the team, and false when all are in it or the list is empty.
    /// </summary>
    public static bool NotAllHeroInPattern(TutorialCondition condi)
    {
        // This runs first, so hero ids are parsed only when the template team is full; a malformed
        // id throws only in that case.
        if (TemplateTeamNotFull(condi))
        {
            return true;
        }

        foreach (string par in condi.stringPara)
        {
            int heroId = Int32.Parse(par);
            if (!UI_TeamArrangePanel.Instance.checkInTeam(heroId))
            {
                return true;
            }
        }

        return false;
    }


    public static bool TemplateTeamFull(TutorialCondition condi)
    {
        return UI_TeamArrangePanel.Instance.CheckTemplateTeamIsFullUp();
    }
    public static bool TemplateTeamNotFull(TutorialCondition condi)
    {
        return !TemplateTeamFull(condi);
    }

    public static bool ExtendPanelExtend(TutorialCondition condi)
    {
        return UI_ExtendPanel.Instance.IsExtend;
    }
    public static bool ExtendPanelNotExtend(TutorialCondition condi)
    {
        return !ExtendPanelExtend(condi);
    }

    /// <summary>
    /// Fails whenever a popup is shown, so a panel-name condition never holds behind a popup.
    /// Because the panel enum is compared by its ToString text, stringPara[0] must be the exact,
    /// case-sensitive member name.
    /// </summary>
    public static bool NowPanelName(TutorialCondition condi)
    {
        if (UI_BlackBackgroundController.Instance.GetLastShowPopUp() != null)
        {
            return false;
        }
        // 因為testFlight一直報exception，所以把原本的==的判斷式改成字串比較
        return UI_MainUIManager.Instance.CurrentPanel.ToString() == condi.stringPara[0];
    }

    /// <summary>
    /// The reverse gate of NowPanelName: a popup must be shown, and its GameObject name must equal
    /// stringPara[0] exactly.
    /// </summary>
    public static bool NowPopUpName(TutorialCondition condi)
    {
        if (UI_BlackBackgroundController.Instance.GetLastShowPopUp() == null)
        {
            return false;
        }
        return UI_BlackBackgroundController.Instance.GetLastShowPopUp().name == condi.stringPara[0];
    }

    /// <summary>
    /// stringPara[0] is a stage ID looked up in the campaign stage table; only the cleared state
    /// counts, so CampaignNotClear is true for every other progress state.
    /// </summary>
    public static bool CampaignClear(TutorialCondition condi)
    {
        CampaignStageExcelEntity cee = CampaignStageExcelManager.Instance.GetDataByID(condi.stringPara[0]);
        return DataManager.Instance.GetPlayerData.checkStageProgress(cee).Equals(StageProgressState.cleared);
    }
    public static bool CampaignNotClear(TutorialCondition condi)
    {
        return !CampaignClear(condi);
    }

    /// <summary>
    /// The comparison includes equality: at player level 10 with stringPara[0] = "10" this is true
    /// and UnderLevel is false.
    /// </summary>
    public static bool OverLevel(TutorialCondition condi)
    {
        return DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level >= Int32.Parse(condi.stringPara[0]);
    }

    public static bool UnderLevel(TutorialCondition condi)
    {
        return !OverLevel(condi);
    }

    /// <summary>
    /// Takes the hero id, then the required rank. An unowned hero gives false, which makes
    /// HeroRankNotEnough true for it; the star and level checks below treat a missing hero the same
    /// way.
    /// </summary>
    public static bool HeroRankEnough(TutorialCondition condi)
    {
        int heroID = Int32.Parse(condi.stringPara[0]);
        int rank = Int32.Parse(condi.stringPara[1]);
        if ( DataManager.Instance.GetPlayerData.getOneHero(heroID) == null )
        {
            return false;
        }
        int heroRank = DataManager.Instance.GetPlayerData.getOneHero(heroID).rank;
        return heroRank >= rank;
    }

    public static bool HeroRankNotEnough(TutorialCondition condi)
    {
        return !HeroRankEnough(condi);
    }

    public static bool HeroStarEnough(TutorialCondition condi)
    {
        int heroID = Int32.Parse(condi.stringPara[0]);
        int star = Int32.Parse(condi.stringPara[1]);
        if (DataManager.Instance.GetPlayerData.getOneHero(heroID) == null)
        {
            return false;
        }
        int heroStar = DataManager.Instance.GetPlayerData.getOneHero(heroID).star;
        return heroStar >= star;
    }

    public static bool HeroStarNotEnough(TutorialCondition condi)
    {
        return !HeroStarEnough(condi);
    }

    /// <summary>
    /// Looks the hero up in heroDictionary directly rather than through getOneHero, but a missing
    /// key still gives false.
    /// </summary>
    public static bool HeroLevelEnough(TutorialCondition condi)
    {
        int heroID = Int32.Parse(condi.stringPara[0]);
        int level = Int32.Parse(condi.stringPara[1]);
        if (DataManager.Instance.GetPlayerData.heroDictionary.ContainsKey(heroID))
        {
            HeroDBEntity hde = DataManager.Instance.GetPlayerData.heroDictionary[heroID];
            if (hde.levelData.level >= level)
            {
                return true;
            }
        }
        return false;
    }

    public static bool HeroLevelNotEnough(TutorialCondition condi)
    {
        return !HeroLevelEnough(condi);
    }

    /// <summary>
    /// Counts owned heroes as entries in heroDictionary, including equality: 5 heroes with "5"
    /// gives true.
    /// </summary>
    public static bool OverHeroNum(TutorialCondition condi)
    {
        return DataManager.Instance.GetPlayerData.heroDictionary.Count >= Int32.Parse(condi.stringPara[0]);
    }

    public static bool UnderHeroNum(TutorialCondition condi)
    {
        return !OverHeroNum(condi);
    }

    /// <summary>
    /// Takes a hero id and a slot key. A missing hero, or a slot number not below
    /// equipItemDict.Count, counts as unequipped before the dictionary is indexed; with 4 entries,
    /// slot 4 returns true. Otherwise an entry whose enchantValue is -1 counts as unequipped.
    /// </summary>
    public static bool NotEquip(TutorialCondition condi)
    {
        int heroID = Int32.Parse(condi.stringPara[0]);
        int itemPlaceSlot = Int32.Parse(condi.stringPara[1]);
        if (DataManager.Instance.GetPlayerData.getOneHero(heroID) == null)
        {
            return true;
        }
        if (DataManager.Instance.GetPlayerData.getOneHero(heroID).equipItemDict.Count <= itemPlaceSlot)
        {
            return true;
        }
        return DataManager.Instance.GetPlayerData.getOneHero(heroID).equipItemDict[itemPlaceSlot].enchantValue == -1;
    }

    public static bool HaveEquip(TutorialCondition condi)
    {
        return !NotEquip(condi);
    }

    /// <summary>
    /// False for a missing hero. For an owned hero with no entries the loop never runs and the
    /// result is true; any entry with enchantValue -1 makes it false.
    /// </summary>
    public static bool HaveAllEquip(TutorialCondition condi)
    {
        int heroID = Int32.Parse(condi.stringPara[0]);
        if (DataManager.Instance.GetPlayerData.getOneHero(heroID) == null)
        {
            return false;
        }
        foreach (ItemDBEntity equip in DataManager.Instance.GetPlayerData.getOneHero(heroID).equipItemDict.Values)
        {
            if (equip.enchantValue == -1)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Compares the player's stock of the hero's soul gem item with addStarPrice from the hero's
    /// starPriceEntity; holding exactly the price counts, and a hero that isn't owned gives false.
    /// </summary>
    public static bool ItemEnoughToGetStarUp(TutorialCondition condi)
    {
        int heroID = Int32.Parse(condi.stringPara[0]);
        HeroDBEntity hde = DataManager.Instance.GetPlayerData.getOneHero(heroID);
        if(hde == null)
        {
            return false;
        }
        if (DataManager.Instance.GetPlayerData.getItemQuantity(hde.heroExcelEntity.soulGemItemId) >= hde.starPriceEntity.addStarPrice)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The cap comes from the player-level table row for the player's current level, not from the
    /// hero. If that row's maximumHeroLevel is 40, a level 39 hero returns true and a level 40 hero
    /// returns false.
    /// </summary>
    public static bool HeroNotAtMaxLevel(TutorialCondition condi)
    {
        int heroID = Int32.Parse(condi.stringPara[0]);
        HeroDBEntity hde = DataManager.Instance.GetPlayerData.getOneHero(heroID);
        if(hde == null)
        {
            return false;
        }
        int maxLevel = PlayerLevelExcelManager.Instance.GetDataByID(DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level).maximumHeroLevel;
        if (hde.levelData.level < maxLevel)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Parses the level shown in the feed popup's label, so the label must hold a plain integer;
    /// true only when that shown level is above the hero's current level.
    /// </summary>
    public static bool FeedLevelChange(TutorialCondition condi)
    {
        int heroID = Int32.Parse(condi.stringPara[0]);
        HeroDBEntity hde = DataManager.Instance.GetPlayerData.getOneHero(heroID);
        if (hde == null)
        {
            return false;
        }
        int feedPanelLevel = Int32.Parse(UI_FeedExpPopUp.Instance.level.text);
        if (hde.levelData.level < feedPanelLevel)
        {
            return true;
        }
        return false;
    }

    public static bool FeedLevelNotChange(TutorialCondition condi)
    {
        return !FeedLevelChange(condi);
    }

    /// <summary>
    /// stringPara[0] is a player flag key; NeverSeen and HaveSeen are exact complements for the
    /// same key.
    /// </summary>
    public static bool NeverSeen(TutorialCondition condi)
    {
        return !DataManager.Instance.GetPlayerData.hasFlag(condi.stringPara[0]);
    }

    public static bool HaveSeen(TutorialCondition condi)
    {
        return DataManager.Instance.GetPlayerData.hasFlag(condi.stringPara[0]);
    }

    /// <summary>
    /// stringPara[0] serves twice: as a SubSystemType name for Enum.Parse, which throws on an
    /// unknown name, and as the flag key. All three must hold: the feature has isDisplayGuide set,
    /// the player level reaches levelRequire, and the flag is not yet set.
    /// </summary>
    public static bool NewFeatureOpen(TutorialCondition condi)
    {
        SubSystemType subType = (SubSystemType)SubSystemType.Parse(typeof(SubSystemType), condi.stringPara[0]);

        return LevelConstraintExcelManager.Instance.GetDataByType(subType).isDisplayGuide &&
           DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level >= LevelConstraintExcelManager.Instance.GetDataByType(subType).levelRequire && 
            !DataManager.Instance.GetPlayerData.hasFlag(condi.stringPara[0]);
    }

    /// <summary>
    /// Compares the team panel's battle type by its enum name, exactly and with case.
    /// </summary>
    public static bool TeamArrangeFrom(TutorialCondition condi)
    {
        if (UI_TeamArrangePanel.Instance.m_battleType.ToString() == condi.stringPara[0])
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Uses three parameters: the hero id, the value passed to getSkill to pick the skill, and the
    /// required skill level, with equality counting as enough. A missing hero gives false.
    /// </summary>
    public static bool SkillLevelEnough(TutorialCondition condi)
    {
        int heroID = Int32.Parse(condi.stringPara[0]);
        HeroDBEntity hde = DataManager.Instance.GetPlayerData.getOneHero(heroID);
        if(hde == null)
        {
            return false;
        }
        if (hde.getSkill(DataManager.Instance.GetPlayerData, Int32.Parse(condi.stringPara[1])).level >= Int32.Parse(condi.stringPara[2]))
        {
            return true;
        }

        return false;
    }

    public static bool SkillLevelNotEnough(TutorialCondition condi)
    {
        return !SkillLevelEnough(condi);
    }

    public static bool NowHeroDetailSubPanelName(TutorialCondition condi)
    {
        return UI_HeroDetailPanel.Instance.NowSubPanelName == condi.stringPara[0];
    }

    public static bool NowHeroDetailNotSubPanelName(TutorialCondition condi)
    {
        return !NowHeroDetailSubPanelName(condi);
    }

    /// <summary>
    /// Constant false, which makes GachaPanelNotTurned constantly true.
    /// </summary>
    public static bool GachaPanelTurned(TutorialCondition condi)
    {
        return false;
    }

    public static bool GachaPanelNotTurned(TutorialCondition condi)
    {
        return !GachaPanelTurned(condi);
    }

    public static bool ToolTipShow(TutorialCondition condi)
    {
        return NewToolTip.instance.IsShow;
    }

    public static bool ToolTipNotShow(TutorialCondition condi)
    {
        return !NewToolTip.instance.IsShow;
    }

    public static bool FarQuestEnable(TutorialCondition condi)
    {
        return DataManager.Instance.GetPlayerData.playerDBEntity.isFarQuestEnable;
    }

    public static bool FarQuestDisable(TutorialCondition condi)
    {
        return !DataManager.Instance.GetPlayerData.playerDBEntity.isFarQuestEnable;
    }

    /// <summary>
    /// False while the stage information panel holds no stage; otherwise the stage ID must equal
    /// stringPara[0] exactly.
    /// </summary>
    public static bool NowStageInfo(TutorialCondition condi)
    {
        CampaignStageExcelEntity stage = UI_StageInformationPanel.Instance.Stage;
        if (stage == null)
        {
            return false;
        }
        if (stage.ID == condi.stringPara[0])
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only fight data that ForceToNormalFightData turns into a non-null NormalFightData can match;
    /// a null result gives false here and so true for NotStageInfoWhenTeamArrange.
    /// </summary>
    public static bool NowStageInfoWhenTeamArrange(TutorialCondition condi)
    {
        NormalFightData nfd = UI_FightDataConverter.ForceToNormalFightData(UI_TeamArrangePanel.Instance.m_fightData);
        if (nfd == null)
        {
            return false;
        }
        if (nfd.stageData.ID == condi.stringPara[0])
        {
            return true;
        }

        return false;
    }

    public static bool NotStageInfoWhenTeamArrange(TutorialCondition condi)
    {
        return !NowStageInfoWhenTeamArrange(condi);
    }
    public static bool NowChapterWhenChooseDifficulty(TutorialCondition condi)
    {
        CampaignChapterExcelEntity chapter = UI_ChooseDifficultPopUp.Instance.ChapterData;
        if (chapter == null)
        {
            return false;
        }
        return chapter.ID == condi.stringPara[0];
    }

    /// <summary>
    /// False when GetPlayerData returns null, as well as when the daily bonus is already marked as
    /// got.
    /// </summary>
    public static bool TodayDailyIsNotAquire(TutorialCondition condi)
    {
        PlayerData playerData = DataManager.Instance.GetPlayerData;

        if (playerData != null)
        {
            if (!playerData.playerDBEntity.isNormalDailyBonusGot)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Compares today's synchronized date, formatted yyyy-MM-dd, with a string kept in PlayerPrefs
    /// under a fixed key. A missing key returns the default literal, which never equals a formatted
    /// date, so the result stays true until that key holds today's date.
    /// </summary>
    public static bool XOPMonthIsNotSeenToday(TutorialCondition condi)
    {
        string now = DataManager.Instance.GetPlayerData.synchronizedNowTime.ToString("yyyy-MM-dd");
        string showXOPMonthDate = UnityEngine.PlayerPrefs.GetString("IS_XOP_POPUP_SHOW", "NULL");
        return now != showXOPMonthDate;
    }
    /// <summary>
    /// Same date test as XOPMonthIsNotSeenToday, except that stringPara[0] supplies the PlayerPrefs
    /// key.
    /// </summary>
    public static bool XOPIsNotSeenToday(TutorialCondition condi)
    {
        string now = DataManager.Instance.GetPlayerData.synchronizedNowTime.ToString("yyyy-MM-dd");
        string showXOPMonthDate = UnityEngine.PlayerPrefs.GetString(condi.stringPara[0], "NULL");
        return now != showXOPMonthDate;
    }

    /// <summary>
    /// stringPara[0] is an episode ID; the episode's unlock data and the player data go to
    /// campaignValidCheck, and its result is returned unchanged.
    /// </summary>
    public static bool CampaignFeatureOpen(TutorialCondition condi)
    {
        CampaignEpisodeExcelEntity cee = CampaignEpisodeExcelManager.Instance.GetDataByID(condi.stringPara[0]);
        return UtilitiesFunctions.campaignValidCheck(cee.unlock, DataManager.Instance.GetPlayerData);
    }

    /// <summary>
    /// Both sides are trimmed, so spaces around the configured name or the tab string don't affect
    /// the match; the comparison still depends on case.
    /// </summary>
    public static bool CurrentCampaignPanelSubName(TutorialCondition condi)
    {
        string currentTap = UI_CampaignEpisodePanel.Instance.getCurrentTabString;
        if (currentTap.Trim() == condi.stringPara[0].Trim())
        {
            return true;
        }

        return false;
    }

    public static bool IsResetFarQuestPanel(TutorialCondition condi)
    {
        return UI_CampaignEpisodePanel.Instance.farquest.IsShowReset;
    }

    public static bool IsNotResetFarQuestPanel(TutorialCondition condi)
    {
        return !UI_CampaignEpisodePanel.Instance.farquest.IsShowReset;
    }
    /// <summary>
    /// With an episode id and "2", this holds only when the campaign panel shows that episode and
    /// currentChapter is 2. With only the id, any chapter matches. A null panel instance gives
    /// false before anything is compared.
    /// </summary>
    public static bool CampaignPanelEpisodeId(TutorialCondition condi)
    {
        if(UI_NewCampaignPanel.Instance != null && UI_NewCampaignPanel.Instance.episodeId == condi.stringPara[0])
        {
            if (condi.stringPara.Length >= 2)
            {
                int chapter = int.Parse(condi.stringPara[1]);
                if (UI_NewCampaignPanel.Instance.currentChapter == chapter)
                {
                    return true;
                }
                return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Parameters are an item id and a required amount; holding exactly that amount counts as
    /// enough.
    /// </summary>
    public static bool OverItemQuantity(TutorialCondition condi)
    {
        int itemId = int.Parse(condi.stringPara[0]);
        int price = int.Parse(condi.stringPara[1]);

        if (DataManager.Instance.GetPlayerData.getItemQuantity(itemId) >= price)
        {
            return true;
        }

        return false;
    }
    public static bool UnderItemQuantity(TutorialCondition condi)
    {
        return !OverItemQuantity(condi);
    }

    public static bool EquipmentIsDetail(TutorialCondition condi)
    {
        return UI_NewEquipmentPopUp.Instance.IsDetailPanel;
    }
    public static bool EquipmentIsNotDetail(TutorialCondition condi)
    {
        return !UI_NewEquipmentPopUp.Instance.IsDetailPanel;
    }
    #endregion
}
