/*
 * Runs the main lobby screen as a singleton. Update moves a state machine from Nothing through
 * LoadingData and LoadingStartUI to Done, which loads player data, collects the panels and pop-ups
 * under Panels and PopUps, and opens the first screen. Screens are described by UISceneConfig
 * objects: the PanelName overload of switchPanels builds one from widget configs, and the config
 * overload hides pop-ups, reopens the saved ones and, on the first switch after a battle, turns
 * the fight result passed through DataPass into player data changes and a result pop-up.
 * SwitchToInGameScene goes the other way, copying the config stack and fight data into DataPass
 * before loading the battle. The rest handles the Escape key, tap effects, creating panels from
 * Resources on demand, and the purchase flow from the store callback to the server request and its
 * answer.
 */
using ExitGames.Client.Photon;
using Facebook.Unity;
using Dorvimex.Core.Data;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Dorvimex.Game.Photon;
using UnityEngine.Purchasing;
using Debug = UnityEngine.Debug;

public class UI_MainUIManager : MultiUIManager
{
    public const int SWEEP_MANY_TIMES_COUNT = 10;
    public const float CAMPAIGN_STAR_FILLAMOUNT = 0.14285715f;
    public const float HERO_STAR_FILLAMOUNT = 0.14285715f;
    public const float EQUIPMENT_STAR_FILLAMOUNT = 0.2f;

    public const int REQUIRE_SUMMON_HERO_RANK_TO_SHOW_PICTURE = 1;
    /// <summary>
    /// Switched on only by handleSceneLoading, once the loading bar is full and the loading object
    /// is destroyed. When no loading system exists, nothing in this class activates it.
    /// </summary>
    public Camera uiMainCamera;
    /// <summary>
    /// Filled from ActionPool in Initialize and invoked after a successful payment and after the
    /// diamond pop-up callback. Until Initialize has run it is null, so invoking it earlier throws
    /// NullReferenceException.
    /// </summary>
    public System.Action RenewResourcesPanelAction;
    public GameObject fpsObject;
    public GameObject dayCheckObject;
    //-----------------------------

    //-----------------------------

    public Canvas MainCanvas;
    //這邊好醜陋，應該說這段程式碼好醜陋
    public GameObject Panels;
    /// <summary>
    /// Initialize scans only the direct children of Panels and PopUps for MultiUIPanelBase
    /// components, and tryGetInstance parents newly created panels and pop-ups under them.
    /// Initialize returns before any setup if MainCanvas, Panels or PopUps is unset.
    /// </summary>
    public GameObject PopUps;
    //這邊好醜陋，應該說這段程式碼好醜陋


    public UI_Mode Mode;


    //-----------------------------
    public const string CLOSE_BOX_SPRITE_NAME = "CloseBox";
    public const string OPEN_BOX_SPRITE_NAME = "OpenBox";


    #region Quotes
    public const int USING_ITEM_TO_HERO_QUANTITY = 1;
    public const int RAISE_HERO_SKILL_LEVEL_ONCE = 1;
    public const int BUY_SKILL_POINT_VIP_LEVEL = 2;

    public const int COMBINE_ONCE_ITEM_QUANTITY = 1;

    public const int HERO_DEFAULT_TEAM_MAX_COUNT = 10;

    //MagicString
    public const string UI_CONTENT_RESOURCE_REPLACE_STRING_TAG = "[RES]";
    public const string GREY_SCALE_SHADER_EFFECT_AMOUNT_PROPERTY = "Effect Amount";
    //MagicString
    #endregion

    #region Main_UIManagerVariable
    //==============================
    private static UI_MainUIManager m_instance;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null before this object wakes and after it
    /// is destroyed; a second instance waking replaces the first.
    /// </summary>
    public static UI_MainUIManager Instance { get { return m_instance; } }
    //-------------------------------
    //------------- modify for panel switch ------------- 
    public List<UI_LevelButtonBase> levelButtons = new List<UI_LevelButtonBase>();
    /// <summary>
    /// Both button lists come from the inspector. Initialize calls init on each button, and every
    /// switch whose current panel is MainPage calls updateByMain on each.
    /// </summary>
    public List<UI_LevelButtonBase> extendLevelButtons = new List<UI_LevelButtonBase>();
    //-----------------------------
    private List<MultiUIPanelBase> m_panelList = new List<MultiUIPanelBase>();
    /// <summary>
    /// Returns the live list, not a copy: the panels found under Panels by Initialize plus every
    /// panel later created by tryGetInstance.
    /// </summary>
    public List<MultiUIPanelBase> PanelList
    {
        get { return m_panelList; }
    }

    private List<MultiUIPanelBase> m_popUpList = new List<MultiUIPanelBase>();
    /// <summary>
    /// The live pop-up list. HideAllPopUp and saveSceneConfig skip entries that compare equal to
    /// null, which in Unity includes destroyed objects.
    /// </summary>
    public List<MultiUIPanelBase> PopUpList
    {
        get { return m_popUpList; }
    }

    Queue<MultiUIPanelBase> objectQueue = new Queue<MultiUIPanelBase>();

    /// <summary>
    /// Every assignment first passes the old and new state to Debug_Time_Message, whose body is
    /// empty, so in effect the setter only stores the value.
    /// </summary>
    public UIManagerState uiManagerState
    {
        get
        {
            return _uiManagerState;
        }

        set
        {
            Debug_Time_Message(_uiManagerState.ToString() + "=>" + value.ToString());
            _uiManagerState = value;
        }
    }
    #endregion

    /// <summary>
    /// Extends the base snapshot with the saved state of each pop-up whose container is active, so
    /// that switchPanels(UISceneConfig) can reopen them later. Hidden pop-ups are left out and stay
    /// closed when the config is restored.
    /// </summary>
    public override UISceneConfig saveSceneConfig()
    {
        UISceneConfig config = base.saveSceneConfig();

        foreach (MultiUIPanelBase popUp in PopUpList)
        {
            if (popUp != null && popUp.container.activeSelf)
            {
                config.addPopUpConfig(popUp.SaveConfig());
            }
        }

        return config;
    }

    /// <summary>
    /// Runs the base switch first, then hides every pop-up and reopens only those the config lists,
    /// calling Show before LoadConfig on each. On the first switch after a battle it also applies
    /// the fight result, and switching to MainPage refreshes the level buttons and reminders.
    /// </summary>
    public override void switchPanels(UISceneConfig configs, bool storeToStack)
    {
        base.switchPanels(configs, storeToStack);

        HideAllPopUp();

        // systemMemorySize is reported in megabytes, so devices with 1024 MB or less unload unused
        // assets on every switch.
        if (SystemInfo.systemMemorySize <= 1024)
        {
            Resources.UnloadUnusedAssets();
        }

        foreach (var UIConfig in configs.popUpConfigs)
        {
            MultiUIPanelBase targetPanel = UIConfig.Key;

            if (targetPanel != null)
            {
                targetPanel.Show(true);
                targetPanel.LoadConfig(UIConfig.Value);
            }
        }
        // isFromInGame is set by StartUI from DataPass and cleared at the end of this block, so
        // the result handling runs only for the first switch after returning from a battle.
        if (isFromInGame)
        {
            bool success;
            BattleContorller.GameMode mode;
            // When no mode was passed, success is false and no result is shown, but the main BGM
            // check below still runs.
            success = DataPass.GetParameter<BattleContorller.GameMode>(SceneLoadingSystem.INGAME_MODE, out mode);
            // The main BGM is restarted only when it exists in the audio table and the source's
            // current clip differs from its clip, so a track that is already loaded is not
            // restarted.
            if (AudioManager.Instance.audioDataTable.ContainsKey(PlayAudioType.BGM_Main) && AudioManager.Instance.m_audioSource.clip != AudioManager.Instance.audioDataTable[PlayAudioType.BGM_Main].audioClip)
            {
                AudioManager.Instance.PlayBGM(PlayAudioType.BGM_Main, true);
            }
            if (success == true)
            {
                if (mode == BattleContorller.GameMode.NormalFight)
                {
                    bool success2 = false;
                    NormalFightData normalData;
                    success2 = DataPass.GetParameter<NormalFightData>(SceneLoadingSystem.NORMAL_FIGHT_DATA, out normalData);
                    if (success2 == true)
                    {
                        if (normalData.isWin == true)
                        {
                            // A win whose stage episodeId is the literal RaidBoss goes to the raid
                            // boss result and skips applyCampaignVictory, so no stars, quota,
                            // experience or items are applied for it here.
                            if (normalData.stageData.episodeId == "RaidBoss")
                            {
                                UI_RaidBossResult.Instance.setData(normalData, true);
                                UI_RaidBossResult.Instance.Show(true);
                            }
                            else
                            {
                                UI_NewBattleResultWin.Instance.setData(normalData, mode);
                                UI_NewBattleResultWin.Instance.Show(true);

                                applyCampaignVictory(normalData);
                            }
                        }
                        else
                        {
                            UI_BattleResultLose.Instance.setData(normalData, mode);
                            UI_BattleResultLose.Instance.Show(true);
                        }
                    }
                }
                else if (mode == BattleContorller.GameMode.CoopFight)
                {
                    bool success2 = false;
                    CoopFightData coopData;
                    // Co-op results are read from the same NORMAL_FIGHT_DATA key that
                    // SwitchToInGameScene writes for every fight type. A co-op win is then passed
                    // to applyCampaignVictory as NormalFightData, like a campaign stage.
                    success2 =  DataPass.GetParameter<CoopFightData>(SceneLoadingSystem.NORMAL_FIGHT_DATA, out coopData);
                    if (success2)
                    {
                        if (coopData.isWin)
                        {
                            UI_NewBattleResultWin.Instance.setData(coopData, mode);
                            UI_NewBattleResultWin.Instance.Show(true);
                            applyCampaignVictory(coopData);
                        }
                        else
                        {
                            UI_BattleResultLose.Instance.setData(coopData, mode);
                            UI_BattleResultLose.Instance.Show(true);
                        }
                    }
                }
                else if (mode == BattleContorller.GameMode.FarQuest)
                {
                    bool success2 = false;
                    FarQuestFightData farquestData;
                    success2 = DataPass.GetParameter<FarQuestFightData>(SceneLoadingSystem.FARQUEST_FIGHT_DATA, out farquestData);
                    if (success2)
                    {
                        // The fight's end reaches the player's data as the server keeps it: the team's
                        // life and mana stay for the next fight; a won step moves the quest on to its
                        // chest (the last one finishes the rank), a lost one keeps the wave reached.
                        PlayerData playerData = DataManager.Instance.GetPlayerData;
                        foreach (SingleHeroFightData hero in farquestData.playerHeroTeam.heroList.Values)
                        {
                            // Every hero in the fight team must exist in heroDictionary, because
                            // the indexer throws KeyNotFoundException for a missing id.
                            playerData.heroDictionary[hero.heroId].farQuestFightData = hero;
                        }
                        // For example, a loss with farQuestStartWave 3 stores 3, while any win
                        // stores 0 before progress is raised below.
                        playerData.playerDBEntity.farQuestProgressWave = farquestData.isWin ? 0 : farquestData.farQuestStartWave;
                        if (farquestData.isWin)
                        {
                            playerData.playerDBEntity.farQuestProgress += 1;
                            // Progress past the enemy table's count means the last step was won.
                            // With 5 enemies, progress going from 5 to 6 qualifies, and the
                            // finished rank is raised only when the current rank's level is higher
                            // than the recorded one, so clearing a lower rank never lowers it.
                            if (playerData.playerDBEntity.farQuestProgress > playerData.farQuestEnemyTable.Count && FarQuestRankExcelManager.Instance.GetRankLevelByRankID(playerData.playerDBEntity.farQuestRankId) > FarQuestRankExcelManager.Instance.GetRankLevelByRankID(playerData.playerDBEntity.farQuestFinishRankId))
                            {
                                playerData.playerDBEntity.farQuestFinishRankId = playerData.playerDBEntity.farQuestRankId;
                            }
                            UI_FarquestResult.Instance.Show(farquestData, true);
                        }
                        else
                        {
                            UI_BattleResultLose.Instance.setData(farquestData, mode);
                            UI_BattleResultLose.Instance.Show(true);
                            // Only the losing path refreshes the FarQuest episode panel here.
                            UI_CampaignEpisodePanel.Instance.refreshData("FarQuest");
                        }
                    }
                }
                else if (mode == BattleContorller.GameMode.PVP)
                {
                    bool success2 = false;
                    ArenaFightData arenaResult;
                    success2 = DataPass.GetParameter<ArenaFightData>(SceneLoadingSystem.ARENA_FIGHT_DATA, out arenaResult);
                    if (success2 == true)
                    {
                        if (arenaResult.isAttackerWin == true)
                        {
                            UI_PVPResultWinPopup.Instance.setData(arenaResult, mode);
                            UI_PVPResultWinPopup.Instance.Show(true);
                        }
                        else
                        {
                            UI_BattleResultLose.Instance.setData(arenaResult, mode);
                            UI_BattleResultLose.Instance.Show(true);
                        }

                        // The arena finish response comes from DataManager, not DataPass. When
                        // present it is applied first, then its drops are granted one by one and
                        // shown together in one confirm pop-up.
                        ArenaFinishFightResponse response = DataManager.Instance.finishArenaResponse;
                        if(response != null)
                        {
                            DataManager.Instance.recieveArenaResponse(response);
                        }
                        if(response != null && response.dropItems != null)
                        {
                            // The display list is built from the raw drops before the loop grants
                            // them. Each grant uses a fresh ItemDBEntity that carries only id,
                            // quantity and quantity point, so the response's own entries are never
                            // handed to GainItemGOP.
                            List<ItemDBEntity> itemList = UtilitiesFunctions.getDisplayItemList(response.dropItems, DataManager.Instance.GetPlayerData);
                            foreach(ItemDBEntity item in response.dropItems)
                            {
                                ItemDBEntity tempItem = new ItemDBEntity(item.itemId, item.quantity, item.quantityPoint);
                                GainItemGOP gainItemGop = new GainItemGOP(tempItem);
                                gainItemGop.execute(DataManager.Instance.GetPlayerData);
                            }
                            UI_ConfirmOnlyPopUp.Instance.Show(string.Empty, itemList, null, null, null, null);
                        }
                    }
                }

                else if(mode == BattleContorller.GameMode.RealPVP)
                {
                    bool success2 = false;
                    ArenaFightData arenaResult;
                    success2 = DataPass.GetParameter<ArenaFightData>(SceneLoadingSystem.ARENA_FIGHT_DATA, out arenaResult);
                    if (success2 == true)
                    {
                        // Real-time PvP shows the same pop-up for a win and a loss, and setData
                        // receives the whole result.
                        UI_RealPVPResultWinPopup.Instance.setData(arenaResult);
                        UI_RealPVPResultWinPopup.Instance.Show(true);
                    }
                }
                else if (mode == BattleContorller.GameMode.GuildDungeon)
                {
                    bool success2 = false;
                    NormalFightData normalData;
                    success2 = DataPass.GetParameter<NormalFightData>(SceneLoadingSystem.NORMAL_FIGHT_DATA, out normalData);
                    if (success2 == true)
                    {
                        UI_GuildDungeonResult.Instance.setData(normalData);
                        UI_GuildDungeonResult.Instance.Show(true);
                    }
                }
                else if(mode == BattleContorller.GameMode.SummitPVP)
                {
                    bool success2 = false;
                    SummitPVPFightData summitPvPResult;
                    success2 = DataPass.GetParameter<SummitPVPFightData>(SceneLoadingSystem.SUMMITARENA_FIGHT_DATA, out summitPvPResult);
                    if(success2 == true)
                    {
                        if(summitPvPResult.isAttackerWin == true)
                        {
                            UI_SummitPVPResultWinPopup.Instance.setData(summitPvPResult);
                            UI_SummitPVPResultWinPopup.Instance.Show(true);
                        }
                        else
                        {
                            UI_BattleResultLose.Instance.setData(summitPvPResult, BattleContorller.GameMode.SummitPVP);
                            UI_BattleResultLose.Instance.Show(true);
                        }

                        // Unlike the arena branch, this response is not passed to a receive
                        // method; only its drop items are granted and shown.
                        HyperArenaFinishFightResponse response = DataManager.Instance.finishHyperArenaResponse;
                        if (response != null && response.dropItems != null)
                        {
                            List<ItemDBEntity> itemList = UtilitiesFunctions.getDisplayItemList(response.dropItems, DataManager.Instance.GetPlayerData);
                            foreach (ItemDBEntity item in response.dropItems)
                            {
                                ItemDBEntity tempItem = new ItemDBEntity(item.itemId, item.quantity, item.quantityPoint);
                                GainItemGOP gainItemGop = new GainItemGOP(tempItem);
                                gainItemGop.execute(DataManager.Instance.GetPlayerData);
                            }
                            UI_ConfirmOnlyPopUp.Instance.Show(string.Empty, itemList, null, null, null, null);
                        }
                    }
                }
            }
            isFromInGame = false;
        }



        // This check runs on every switch, not only after a battle, so any return to MainPage
        // reruns updateByMain on all level buttons and all three reminder checks.
        if (configs.currentPanel == PanelName.MainPage)
        {
            checkLevelButtonsAndReminder();
            checkExtendButtonsAndReminder();
            NewContentReminder.Instance.checkForSpecificReminder();
        }
    }


    /// <summary>
    /// The server's victory answer reaches the player's data after the result screen read the data from
    /// before the fight: the stage's stars and quota, the experience, the energy and the items won; the stage
    /// list then shows the new stars.
    /// </summary>
    private void applyCampaignVictory(NormalFightData normalData)
    {
        VictoryCampaignStageResponse victory = DataManager.Instance.victoryCampaignResponse;
        // Without a response that reports success, nothing changes and the stage list keeps its
        // old stars.
        if (victory != null && victory.resultCode.IsGeneralSuccsess())
        {
            PlayerData playerData = DataManager.Instance.GetPlayerData;
            CampaignStageExcelEntity stage = normalData.stageData;
            StarDBEntity starData = playerData.starContainer.getData(stage, playerData);
            int oriStar = starData.star;
            // Stars can only rise and are capped. With 2 stored, 3 earned and a cap of 3 the
            // result is 3; with 3 stored and 1 earned it stays 3.
            starData.star = Mathf.Max(oriStar, Mathf.Min(normalData.star, GameDefinitions.Instance.MAXIMUM_STAR_OF_CAMPAIGN_STAGE));
            playerData.starContainer.checkCurNormalStageId(stage, starData.star);
            // Quota is spent only for stages that are replayable by chapter or by stage; other
            // replay types keep their quota.
            if (stage.campaignReplayAbleType == CampaignReplayAbleType.ByChapter || stage.campaignReplayAbleType == CampaignReplayAbleType.ByStage)
            {
                playerData.campaignQuotaContainer.getData(stage, playerData).quota -= 1;
            }
            // A null victoryItem becomes an empty list, so the delete step runs with no items
            // instead of failing.
            new DeleteMultiItemGOP(stage.victoryItem ?? new List<ItemDBEntity>()).execute(playerData);
            playerData.missionController.finishStage(stage);
            new PlayerGainExpGOP(stage.playerExp).execute(playerData);
            // Every hero in the fight team gains the stage's hero experience, with the team
            // dictionary's keys used as hero ids.
            foreach (int heroId in normalData.playerHeroTeam.heroList.Keys)
            {
                new HeroGainExpGOP(heroId, stage.heroExp).execute(playerData);
            }
            foreach (ItemDBEntity item in victory.gainItemList)
            {
                new GainItemGOP(new ItemDBEntity(item.itemId, item.quantity, item.quantityPoint)).execute(playerData);
            }
            // Energy and its timer are copied from the server response instead of being
            // recalculated on the client.
            playerData.playerDBEntity.currentEnergy = victory.energy;
            playerData.playerDBEntity.energyTime = victory.energyTime;
            victory.merchantList.ForEach(playerData.setMerchantData);
            // The win animation plays only when the campaign panel is showing and the star count
            // actually rose, and it receives the old count.
            if (UI_NewCampaignPanel.Instance.m_isShow && starData.star > oriStar)
            {
                UI_NewCampaignPanel.Instance.chapterView.campaignWinAnimation(normalData, oriStar);
            }
        }
    }

    /// <summary>
    /// Called from switchPanels whenever MainPage becomes the current panel.
    /// </summary>
    public void checkLevelButtonsAndReminder()
    {
        foreach(UI_LevelButtonBase button in levelButtons)
        {
            button.updateByMain();
        }
    }

    /// <summary>
    /// Refreshes the extended buttons and then the reminder's extend list.
    /// </summary>
    public void checkExtendButtonsAndReminder()
    {
        foreach(UI_LevelButtonBase button in extendLevelButtons)
        {
            button.updateByMain();
        }
        NewContentReminder.Instance.checkExtendList();
    }

    /// <summary>
    /// Builds a config that holds only the panel name, with no widget or pop-up configs, and
    /// applies it.
    /// </summary>
    public override void switchPanels(PanelName panel, bool storeToStack = false)
    {
        UISceneConfig config = new UISceneConfig();
        config.currentPanel = panel;

        switchPanels(config, storeToStack);
    }

    /// <summary>
    /// Builds the widget list for a panel and then switches to it. hero, stage, fightData,
    /// roomName, roomOptions, currentChapter and episodeId are read only by the cases that need
    /// them. HintCampaign reads the stage without a null check, so it needs a non-null stage.
    /// </summary>
    public void switchPanels(PanelName panel, bool storeToStack = false, HeroDBEntity hero = null, ItemDBEntity item = null,
                             CampaignStageExcelEntity stage = null, FightDataBase fightData = null, string roomName = null,
                             RoomOptions roomOptions = null, int currentChapter = -1, string episodeId = "Normal")
    {
        UISceneConfig config = new UISceneConfig();
        config.currentPanel = panel;

        switch (panel)
        {
            // The main page is the only case that combines the rough player info, the main page
            // widget and resources, and it has no previous-page widget.
            case PanelName.MainPage:
                {
                    config.addWidgetConfig(UI_PlayerRoughInfoPanel.Instance.CreateConfig());
                    config.addWidgetConfig(UI_MainPagePanel.Instance.CreateConfig());
                    config.addWidgetConfig(UI_ResourcesPanel.Instance.createConfig());
                }
                break;

            case PanelName.HeroList:
                {
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                    config.addWidgetConfig(UI_HeroListPanel.Instance.CreateConfig(UI_HeroListPanel.OpenType.HeroList));
                }
                break;

            case PanelName.HeroList_DefaultTeam:
                {
                    config.addWidgetConfig(UI_ResourcesPanel.Instance.createConfig());
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                    config.addWidgetConfig(
                                            UI_HeroListPanel.Instance.CreateConfig(UI_HeroListPanel.OpenType.DefaultTeam));
                }
                break;

            case PanelName.HeroDetail:
                {
					config.addWidgetConfig(UI_HeroDetailPanel.Instance.CreateConfig(heroData: hero,
                                                                                             type: UI_HeroDetailPanel.ShowType.PlayerControl));
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                }
                break;

            case PanelName.DisplayHeroDetail:
                {
					config.addWidgetConfig(UI_HeroDetailPanel.Instance.CreateConfig(heroData: hero,
                                                                                             type: UI_HeroDetailPanel.ShowType.Display));
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                }
                break;

            case PanelName.HeroAwakenPanel:
                {
					config.addWidgetConfig(UI_HeroAwakenPanel.Instance.CreateConfig(hero));
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                    config.addWidgetConfig(UI_ResourcesPanel.Instance.createConfig());
                }
                break;

            case PanelName.GuildMemberHeroDetail:
                {
					config.addWidgetConfig(UI_HeroDetailPanel.Instance.CreateConfig(heroData: hero,
                                                                                             type: UI_HeroDetailPanel.ShowType.GuildMember));
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                }
                break;

            // The four episode cases differ only in episodeId and stageType: Normal uses campaign
            // with 0, Special uses specialStage with 0, FarQuest uses specialStage with 1, and
            // Extra uses specialStage with 2.
            case PanelName.CampaignEpisode_Normal:
                {
                    config.addWidgetConfig(UI_ResourcesPanel.Instance.createConfig());
                    config.addWidgetConfig(UI_CampaignEpisodePanel.Instance.CreateConfig(
                                                                                 episodeId: "campaign", stageType: 0));
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                }
                break;

            case PanelName.CampaignEpisode_Special:
                {
                    config.addWidgetConfig(UI_ResourcesPanel.Instance.createConfig());
                    config.addWidgetConfig(UI_CampaignEpisodePanel.Instance.CreateConfig(
                                                                                episodeId: "specialStage", stageType: 0));
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                }
                break;

            case PanelName.FarQuest:
                {
                    config.addWidgetConfig(UI_ResourcesPanel.Instance.createConfig());
                    config.addWidgetConfig(UI_CampaignEpisodePanel.Instance.CreateConfig(
                                                                                 episodeId: "specialStage", stageType: 1));
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                }
                break;

            case PanelName.CampaignEpisode_Extra:
                {
                    config.addWidgetConfig(UI_ResourcesPanel.Instance.createConfig());
                    config.addWidgetConfig(UI_CampaignEpisodePanel.Instance.CreateConfig(
                                                                                 episodeId: "specialStage", stageType: 2));
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                }
                break;

            // currentChapter and episodeId come from the caller and default to -1 and Normal.
            case PanelName.Campaign:
                {
                    config.addWidgetConfig(UI_ResourcesPanel.Instance.createConfig());
					config.addWidgetConfig(UI_NewCampaignPanel.Instance.CreateConfig(episodeId: episodeId,
                                                                                          currentChapter: currentChapter,
                                                                                          stageChapter: -1, // --stageChaper = -1 表示不指定章節回到正常首屏
                                                                                          stageId: -1)); // --stageId = -1 表示不指定stage
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                }
                break;

            case PanelName.UnlockInfo:
                {
                    config.addWidgetConfig(UI_ResourcesPanel.Instance.createConfig());
                    config.addWidgetConfig(UI_CampaignStageBonusPanel.Instance.CreateConfig());
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                }
                break;

            case PanelName.ItemList:
                {
                    config.addWidgetConfig(UI_ResourcesPanel.Instance.createConfig());
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                    config.addWidgetConfig(UI_ItemListPanel.Instance.CreateConfig());
                }
                break;

            case PanelName.SigilList:
                {
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                    config.addWidgetConfig(UI_SigilListPanel.Instance.CreateConfig());
                }
                break;

            case PanelName.ScrapCombine:
                {
                    config.addWidgetConfig(UI_ResourcesPanel.Instance.createConfig());
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                    config.addWidgetConfig(UI_ScrapCombinePanel.Instance.CreateConfig());
                }
                break;

            // The stage's chapter id is passed as both the current chapter and the stage chapter,
            // together with its stageId.
            case PanelName.HintCampaign:
                {
					config.addWidgetConfig(UI_NewCampaignPanel.Instance.CreateConfig(episodeId: stage.episodeId,
                                                                                          currentChapter: stage.getChapterExcelEntity.chapterId,
                                                                                          stageChapter: stage.getChapterExcelEntity.chapterId,
                                                                                          stageId: stage.stageId));
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                    config.addWidgetConfig(UI_ResourcesPanel.Instance.CreateConfig());
                }
                break;

            case PanelName.StageInformation:
                {
                    config.addWidgetConfig(UI_ResourcesPanel.Instance.createConfig());
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                    config.addWidgetConfig(UI_StageInformationPanel.Instance.CreateConfig(stage, fightData));
                }
                break;

            case PanelName.TeamArrange:
                {
                    config.addWidgetConfig(UI_TeamArrangePanel.Instance.CreateConfig(HeroSortCategory.All, fightData));
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                }
                break;

            case PanelName.PVP:
                {
                    config.addWidgetConfig(UI_ResourcesPanel.Instance.createConfig());
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                    config.addWidgetConfig(UI_PvPPanel.Instance.CreateConfig());
                }
                break;

            // The shop cases share one shop widget and differ only in the merchant id taken from
            // GameDefinitions.
            case PanelName.NormalShop:
                {
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                    config.addWidgetConfig(UI_ShopPanel.Instance.CreateConfig(GameDefinitions.Instance.BASIC_MERCHANT_ID));
                }
                break;

            case PanelName.PVPShop:
                {
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                    config.addWidgetConfig(UI_ShopPanel.Instance.CreateConfig(GameDefinitions.Instance.ARENA_MERCHANT_ID));
                }
                break;

            case PanelName.FarQuestShop:
                {
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                    config.addWidgetConfig(UI_ShopPanel.Instance.CreateConfig(GameDefinitions.Instance.RAID_MERCHANT_ID));
                }
                break;

            case PanelName.BlackShop:
                {
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                    config.addWidgetConfig(UI_ShopPanel.Instance.CreateConfig(GameDefinitions.Instance.BLACK_MERCHANT_ID));
                }
                break;

            case PanelName.RecycleShop:
                {
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                    config.addWidgetConfig(UI_ShopPanel.Instance.CreateConfig(GameDefinitions.Instance.RECYCLE_MERCHANT_ID));
                }
                break;

            case PanelName.Enchantment:
                {
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                    config.addWidgetConfig(UI_EnchantPanel.Instance.CreateConfig());
                    // The partial resource widget lists the enchant resource and enchant boost
                    // item ids.
                    config.addWidgetConfig(UI_PartialResourcePanel.Instance.CreateConfig(
                                                                                 new List<int>() { GameDefinitions.Instance.ITEM_ENCHANT_RESOURCE_ID,
                                                                GameDefinitions.Instance.ITEM_ENCHANT_BOOST_ID},
                                                                                 false));
                }
                break;

            case PanelName.Guild:
                {
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                    config.addWidgetConfig(UI_GuildPanel.Instance.CreateConfig());
                }
                break;

            case PanelName.Guild_CreateOrJoin:
                {
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                    config.addWidgetConfig(UI_GuildCreateOrJoinPanel.Instance.CreateConfig());
                }
                break;

            case PanelName.Guild_New:
                {
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                    config.addWidgetConfig(UI_Guild_NewPanel.Instance.CreateConfig());
                }
                break;

            case PanelName.Guild_Rival:
                {
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                    config.addWidgetConfig(UI_Guild_RivalPanel.Instance.CreateConfig());
                }
                break;

            case PanelName.Gacha:
                {
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                    config.addWidgetConfig(UI_GachaNewPanel.Instance.CreateConfig());
                    config.addWidgetConfig(UI_PartialResourcePanel.Instance.CreateConfig(
                                                                                 new List<int>() { GameDefinitions.Instance.ITEM_DIAMOND_ID}, true));
                }
                break;

            case PanelName.Roulette:
                {
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                    config.addWidgetConfig(UI_RoulettePanel.Instance.CreateConfig());
                }
                break;

            case PanelName.Gift:
                {
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                    config.addWidgetConfig(UI_ResourcesPanel.Instance.CreateConfig());
                    config.addWidgetConfig(UI_XOP_Popup.Instance.CreateConfig());
                }
                break;

            // PlayerSetting carries a single widget config, with no previous-page or resources
            // widget.
            case PanelName.PlayerSetting:
                {
                    config.addWidgetConfig(UI_PlayerSettingPanel.Instance.CreateConfig());
                }
                break;

            case PanelName.Ranking:
                {
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                    config.addWidgetConfig(UI_RankingPanel.Instance.CreateConfig());
                    config.addWidgetConfig(UI_ResourcesPanel.Instance.createConfig());
                }
                break;

            case PanelName.IndexBook:
                {
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                    config.addWidgetConfig(UI_IndexBookPanel.Instance.CreateConfig());
                }
                break;
            case PanelName.SummitPVP:
                {
                    config.addWidgetConfig(UI_SummitPVPPanel.Instance.CreateConfig());
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                }
                break;

            case PanelName.ExtraStage:
                {
                    config.addWidgetConfig(UI_ExtraStagePanel.Instance.CreateConfig());
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                }
                break;

            case PanelName.CoopRoomPanel:
                {
                    config.addWidgetConfig(UI_ResourcesPanel.Instance.CreateConfig());
                    config.addWidgetConfig(UI_CoopRoomPanel.Instance.CreateConfig(roomName,roomOptions));
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                }
                break;

            case PanelName.RealPVP:
                {
                    config.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
                    config.addWidgetConfig(UI_RealPvPPanel.Instance.CreateConfig());
                }
                break;
        }

        // A panel name without a case still switches, with a config that holds no widgets.
        switchPanels(config, storeToStack);
    }

    /// <summary>
    /// A null fightData returns without writing anything. Otherwise everything the battle and the
    /// later return need goes into DataPass before the scene changes.
    /// </summary>
    public void SwitchToInGameScene(FightDataBase fightData, RaidBossDBEntity raidBoss=null, bool isRealPVP = false)
    {
        if (fightData == null)
        {
            return;
        }

        // An empty asset-bundle dictionary is stored under AssetsToLoad.
        DataPass.SetParameter<Dictionary<string, UnityAssetBundleInformation>>(
                                             SceneLoadingSystem.AssetsToLoad, new Dictionary<string, UnityAssetBundleInformation>(), true);

        Stack<UISceneConfig> tempStack = new Stack<UISceneConfig>();
        // A Stack enumerates from top to bottom, so walking it reversed and pushing clones bottom
        // first rebuilds the same order with the top still on top. Each config is cloned, so the
        // stored stack does not share config objects with m_configStack.
        foreach (UISceneConfig config in m_configStack.Reverse())
        {
            UISceneConfig copy = config.clone();
            tempStack.Push(copy);
        }

        DataPass.SetParameter<Stack<UISceneConfig>>(SceneLoadingSystem.UI_CONFIG_STACK,
                                                    tempStack,
                                                    true);

        // Written for every fight type before branching, which is why the co-op result is read
        // back from this key.
        DataPass.SetParameter<FightDataBase>(SceneLoadingSystem.NORMAL_FIGHT_DATA, fightData, true);

        // GetType equality matches exact types only, so a type derived from one of these goes to
        // the final else, not to its base's branch.
        if (fightData.GetType() == typeof(NormalFightData))
        {
			// Co-op keeps the Photon connection, and arena disconnects only when connected and not
			// a real-time PvP fight; every other branch disconnects.
			CoopPhotonManager.Instance.Disconnect();
			NormalFightData normalFightData = UI_FightDataConverter.ForceToNormalFightData(fightData);
            // Only the normal fight gets the raid boss attached; the other branches ignore
            // raidBoss.
            normalFightData.raidBoss = raidBoss;
            ChangeSceneHelper.goToBattle(normalFightData, SceneName.GameHall.ToString());
            // Only this branch stores the stage's id under STAGE; the others store a fixed tag
            // such as FarQuestFight, and the fallback stores an empty string.
            DataPass.SetParameter<string>(SceneLoadingSystem.STAGE, ((NormalFightData)fightData).id, true);
        }
        else if (fightData.GetType() == typeof(FarQuestFightData))
        {
			CoopPhotonManager.Instance.Disconnect();
			FarQuestFightData farQuestData = UI_FightDataConverter.ForceToFarQuestFightData(fightData);
            ChangeSceneHelper.goToBattle(farQuestData, SceneName.GameHall.ToString());
            DataPass.SetParameter<string>(SceneLoadingSystem.STAGE, "FarQuestFight", true);
        }
        else if (fightData.GetType() == typeof(ArenaFightData))
        {
			if (PhotonNetwork.connected && !isRealPVP)
			{
				CoopPhotonManager.Instance.Disconnect();
			}
			ArenaFightData arenaFightData = UI_FightDataConverter.ForceToArenaFightData(fightData);
            ChangeSceneHelper.goToBattle(arenaFightData, SceneName.GameHall.ToString(), isRealPVP);
            DataPass.SetParameter<string>(SceneLoadingSystem.STAGE, "ArenaFight", true);
        }
        else if (fightData.GetType() == typeof(SummitPVPFightData))
        {
            CoopPhotonManager.Instance.Disconnect();
            SummitPVPFightData summitArenaFightdata = (SummitPVPFightData)fightData;
            ChangeSceneHelper.goToBattle(summitArenaFightdata, SceneName.GameHall.ToString());
            DataPass.SetParameter<string>(SceneLoadingSystem.STAGE, "SummitPVPFight", true);
        }
        else if(fightData.GetType() == typeof(CoopFightData))
        {
            CoopFightData coopFightData = (CoopFightData) fightData;
            ChangeSceneHelper.goToBattle(coopFightData, SceneName.GameHall.ToString());
            DataPass.SetParameter<string>(SceneLoadingSystem.STAGE, "CoopFight", true);
        }
        else
        {
			CoopPhotonManager.Instance.Disconnect();
			// The fallback goes through the loading scene with FakeInGame as the target scene, not
			// through goToBattle.
			DataPass.SetParameter<string>(SceneLoadingSystem.SceneToLoad,
                                                  SceneName.FakeInGame.ToString(),
                                                  true);
            Application.LoadLevel(SceneName.SceneLoading.ToString());

            DataPass.SetParameter<string>(SceneLoadingSystem.STAGE,
                                                  string.Empty,
                                                  true);
        }


    }


    #region Virtual_Interface for creating single pages
    //=================================================
    public void CreatConfig()
    {

    }

    /// <summary>
    /// Called from Update in the LoadingStartUI state, just before StartUI. Panels are registered
    /// with the base manager and their class names recorded for the converter, while pop-ups are
    /// only listed and recorded; after that it sets up loading, hides all panels, inits the level
    /// buttons, sets up payment, starts the loading coroutine and disconnects from Photon.
    /// </summary>
    public void Initialize()
    {




        if (MainCanvas == null || MainCanvas == null)
        {
            return;
        }

        if (Panels == null || Panels == null)
        {
            return;
        }

        if (PopUps == null || PopUps == null)
        {
            return;
        }
        Debug_Time_Message("A");
        RenewResourcesPanelAction = ActionPool.RenewResourcesPanelAction;
        Debug_Time_Message("B");
        // Only direct children are scanned, and a child without a MultiUIPanelBase component is
        // not listed.
        for (int Index = 0; Index < Panels.transform.childCount; Index++)
        {
            GameObject Panel = Panels.transform.GetChild(Index).gameObject;
            MultiUIPanelBase MultiUIPanel = Panel.GetComponent<MultiUIPanelBase>();
            if (MultiUIPanel != null || MultiUIPanel != null)
            {
                m_panelList.Add(MultiUIPanel);
            }
        }
        Debug_Time_Message("C");
        foreach (MultiUIPanelBase panel in m_panelList)
        {
            this.registerPanel(panel);
            UI_MultiUIPanelConverter.AddMultiUIPanelBaseClassName(panel);
        }
        Debug_Time_Message("D");
        for (int Index = 0; Index < PopUps.transform.childCount; Index++)
        {
            GameObject Panel = PopUps.transform.GetChild(Index).gameObject;
            MultiUIPanelBase MultiUIPanel = Panel.GetComponent<MultiUIPanelBase>();
            if (MultiUIPanel != null || MultiUIPanel != null)
            {
                m_popUpList.Add(MultiUIPanel);
            }
            UI_MultiUIPanelConverter.AddMultiUIPanelBaseClassName(MultiUIPanel);
        }
        Debug_Time_Message("E");
        // The converter is initialized only after the class names of the panels and pop-ups found
        // above have been added.
        UI_MultiUIPanelConverter.Initialize();

        foreach (var MultiUIPanel in m_popUpList)
        {
            Debug_Time_Message("initPanel[" + MultiUIPanel.name + "]");
        }
        Debug_Time_Message("F");
        foreach (var MultiUIPanel in m_typePanelTable)
        {
            Debug_Time_Message("initPanel[" + MultiUIPanel.Value.name + "]");
        }
        Debug_Time_Message("G");
        DontDestroy.createIfNotExist();
        Debug_Time_Message("H");
        // The loading page's show and hide become the loading system's callbacks, and
        // LoadingTimeOutFunc runs on timeout.
        ClientLoadingSystem.Instance.init(UI_LoadingPage.Instance.show,
                                          UI_LoadingPage.Instance.hide, LoadingTimeOutFunc);
        Debug_Time_Message("I");
        HideAllPanels();
        Debug_Time_Message("J");

        Debug_Time_Message("K");

        foreach (UI_LevelButtonBase button in levelButtons)
        {
            button.init();
        }

        foreach (UI_LevelButtonBase button in extendLevelButtons)
        {
            button.init();
        }

        // 付費相關的系統初始化
        paymentInit();
        StartCoroutine(handleSceneLoading());

        CoopPhotonManager.Instance.Disconnect();
    }

    /// <summary>
    /// Runs as a coroutine: yield return 0 waits one frame between each 0.01 added to the outer
    /// counter, until the bar's fill amount reaches 1. Then it destroys the loading object and
    /// activates the UI camera; if no loading system exists it ends at once.
    /// </summary>
    public IEnumerator handleSceneLoading()
    {
        if (SceneLoadingSystem.Instance != null && SceneLoadingSystem.Instance.gameObject != null)
        {
            while (SceneLoadingSystem.Instance.imgProgressBar.fillAmount < 1)
            {
                yield return 0;
                SceneLoadingSystem.Instance.addOuterCounter(0.01f);
            }

            SceneLoadingSystem.Instance.destroySceneLoadingObject();
            uiMainCamera.gameObject.SetActive(true);
        }
    }
    //=================================================

    public void resetPanelAndPopupInit()
    {
        foreach (MultiUIPanelBase panel in m_panelList)
        {
            panel.m_isInitialized = false;
        }

        foreach (MultiUIPanelBase panel in m_popUpList)
        {
            panel.m_isInitialized = false;
        }
    }


    /// <summary>
    /// The body is empty, so each call, including the one in the uiManagerState setter, only builds
    /// its string.
    /// </summary>
    public void Debug_Time_Message(string prefixText)
    {
    }

    #endregion
    //================================
    #region UIMainUIMananger MonoBehaviour
    private void Awake()
    {
        m_instance = this;
    }

    private void Start()
    {
    }

    /// <summary>
    /// Online, a loading timeout shows the timeout pop-up; offline it only hides the loading page.
    /// </summary>
    public void LoadingTimeOutFunc()
    {
        if (isUIOnline)
        {
            UI_LoadingTimeOutPopUp.Instance.Show();
        }
        else
        {
            UI_LoadingPage.Instance.hide();
        }
	}

    UIManagerState _uiManagerState;

    bool isUIOnline;
    /// <summary>
    /// Each frame runs at most one state branch. Nothing reads IsUIOnline and loads cached and
    /// fresh data, LoadingData adds fake data when offline, LoadingStartUI initializes the loaders
    /// and panels and opens the first screen, and Done then handles input on every frame. Tap
    /// effects are handled on every frame whatever the state.
    /// </summary>
    void Update()
    {
        #region Initialize
        if (uiManagerState == UIManagerState.Nothing)
        {
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			Application.runInBackground = true;

            uiManagerState = UIManagerState.NotActive;
            isInitializedFinished = false;
            isUIOnline = false;

            bool success = false;

            success = DataPass.GetParameter<bool>(SceneLoadingSystem.IsUIOnline,
                                                          out isUIOnline);

            success = DontDestroy.createIfNotExist();

            DataManager.Instance.loadClientCacheData();
            DataManager.Instance.Initialize();
            uiManagerState = UIManagerState.LoadingData;
        }
        else if (uiManagerState == UIManagerState.LoadingData)
        {
            if (isUIOnline == false)
            {
                // When offline, fake data is loaded on top of the initialized data.
                DataManager.Instance.fakeDataInitialize();
            }

            uiManagerState = UIManagerState.LoadingStartUI;
        }
        else if (uiManagerState == UIManagerState.LoadingStartUI)
        {
            UI_PrefabLoader.Instance.Initialize();
            NewToolTip.instance.initialize();
            UI_LoadingPageSystem.Instance.Initialize();
            // Initialize runs before StartUI, which opens the first screen.
            Initialize();
            StartUI();
            uiManagerState = UIManagerState.Done;
        }
        else if (uiManagerState == UIManagerState.Done)
        {
            // Set on every Done frame, so the merchant guide check below starts on the first Done
            // frame.
            isInitializedFinished = true;
            // Escape is ignored during a tutorial. Otherwise it closes the last shown pop-up
            // through the black background click, asks whether to exit when no config is stacked,
            // or else goes back one page.
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                if (TutorialUIManager.Instance == null || TutorialUIManager.Instance.IsTutorial == false)
                {
                    MultiUIPanelBase panel = UI_BlackBackgroundController.Instance.GetLastShowPopUp();
                    if (panel != null)
                    {
                        UI_BlackBackgroundController.Instance.BlackBackground_OnClick();
                    }
                    else if (m_configStack.Count == 0)
                    {
                        UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.YesOrNo,
                                                                                 previousConfirm, previousCancel,
                                                                                 "MainPage_AskExit");
                    } else
                    {
                        UI_PreviousPagePanel.Instance.PreviousButton_OnClick();
                    }
                }
            }

            // The flag is cleared before the pop-up is shown, so the pop-up appears once each time
            // the flag is set; confirming returns to the starting scene.
            if (DataManager.Instance.isDuplicatedDisconnet == true)
            {
                DataManager.Instance.isDuplicatedDisconnet = false;
                
                UI_RealConfirmOnlyPopUp.Instance.Show(PanelContentExcelManager.GetContentText("Duplicate_Title"),
                    PanelContentExcelManager.GetContentText("Duplicate_Content"),
                    PanelContentExcelManager.GetContentText("Duplicate_Confirm"),
                    () =>
                    {
                        ChangeSceneHelper.gotoStartingScene();
                    });

                UI_RealConfirmOnlyPopUp.Instance.setTemporaryMaximumHeight();
            }

            // Checked on every Done frame.
            CheckWeightedGiftRelatedPopUp();
        }
        #endregion

        if (isInitializedFinished == true)
        {
            UI_NewMerchantAppear.CheckAndShowGuidePopUp();
        }
        //掌握滑鼠的點擊做水晶特效
        foreach (Touch touch in Input.touches)
        {
            // Every touch that began this frame spawns one effect at its world position.
            if (touch.phase == TouchPhase.Began)
            {
                HandleClickEffect(Camera.main.ScreenToWorldPoint(touch.position));
            }

        }
    }

    /// <summary>
    /// Loads the tap effect under the main camera object on each call. x and y come from the
    /// converted touch position, and z is forced to -1.
    /// </summary>
    public void HandleClickEffect(Vector3 pos)
    {

        GameObject effect = UI_PrefabLoader.Load("tap_screen_effect", Camera.main.gameObject, typeof(UI_MainUIManager));
        effect.transform.localScale = Vector3.one;
        effect.transform.position = new Vector3(pos.x, pos.y, -1);
    }

    /// <summary>
    /// The Yes button of the exit dialog shown on Escape quits the application.
    /// </summary>
    public void previousConfirm()
    {
        Application.Quit();
    }

    public void previousCancel()
    {
        UI_YesOrNoPopUp.Instance.Hide(true);
    }

    /// <summary>
    /// Loads a prefab named by ty.ToString() from Resources, from Popup/ for pop-ups and from
    /// Panel/ otherwise. A type counts as a pop-up only if its direct base type is
    /// MultiUIPopUpPanel or it is one of the two types listed, so a deeper descendant is loaded
    /// from Panel/. When no prefab exists at the path, Instantiate receives null and throws.
    /// </summary>
    public MultiUIPanelBase tryGetInstance(Type ty)
    {
        MultiUIPanelBase panelBase = null;
        if (ty.BaseType == typeof(MultiUIPopUpPanel)
            || ty == typeof(UI_DailyAndAchievementPopUp)
            || ty == typeof(UI_ChatSystemPopUp))
        {
            panelBase =
                Instantiate(Resources.Load<MultiUIPanelBase>("Popup/" + ty.ToString()));
            if (panelBase != null || panelBase != null)
            {
                m_popUpList.Add(panelBase);
            }
            panelBase.transform.SetParent(PopUps.transform);
        }
        else
        {
            panelBase =
                Instantiate(Resources.Load<MultiUIPanelBase>("Panel/" + ty.ToString()));
            // Panels are registered with the base manager as well as listed; pop-ups are only
            // listed.
            registerPanel(panelBase);
            m_panelList.Add(panelBase);
            panelBase.transform.SetParent(Panels.transform);
        }

        if (panelBase != null)
        {
            MultiUIPanelBase multiUIPopUp = panelBase.GetComponent<MultiUIPanelBase>();
            if (multiUIPopUp != null)
            {
                UI_MultiUIPanelConverter.AddMultiUIPanelBaseClassName(panelBase.GetComponent<MultiUIPanelBase>());
            }
            // SetParent keeps the world position by default, so local position and scale are reset
            // here to sit at the parent's origin at unit scale.
            panelBase.transform.localPosition = Vector3.zero;
            panelBase.transform.localScale = Vector3.one;
            panelBase.name = ty.ToString();
        }

        return panelBase;
    }

    /// <summary>
    /// Type.GetType with a plain name searches only the calling assembly and mscorlib and needs the
    /// namespace-qualified name; an unknown name returns null without creating anything.
    /// </summary>
    public MultiUIPanelBase tryGetInstance(string panelName)
    {
        Type panelType = Type.GetType(panelName);

        if (panelType != null)
        {
            return tryGetInstance(panelType);
        }
        return null;
    }



    /// <summary>
    /// The component that is returned must really be a T, or the cast throws InvalidCastException.
    /// </summary>
    public T tryGetInstance<T>() where T : MultiUIPanelBase
    {
        Type panelType = typeof(T);

        return (T)tryGetInstance(panelType);
    }

    /// <summary>
    /// The hint is checked only when no pop-up is both active and shown, the weighted gift check
    /// returns false, and MainPage is current. The &amp;&amp; order means the chat check runs only
    /// while no pop-up is open.
    /// </summary>
    public void CheckWeightedGiftRelatedPopUp()
    {
        if (PopUpList.Count(p => p.IsActive && p.m_isShow) == 0
            && !DataManager.Instance.chatData.CheckShowWeightedGiftShowUp()
            && CurrentPanel == PanelName.MainPage)
        {
            DataManager.Instance.chatData.CheckShowWeightedGiftHint();
        }
    }


    #endregion
    //================================


    #region Operation

    //=================================================

    private bool isFromInGame;
    private bool isInitializedFinished;

    /// <summary>
    /// 開始載入StartUI
    /// </summary>
    public void StartUI()
    {
        // After a battle, the stack stored by SwitchToInGameScene replaces m_configStack and the
        // previous config is restored; isFromInGame stays true until switchPanels(UISceneConfig)
        // next runs and handles the fight result. With no flag, no stack or an empty stack,
        // MainPage opens.
        isFromInGame = false;
        bool success = DataPass.GetParameter<bool>(SceneLoadingSystem.IsFromInGame, out isFromInGame);
        if (success == true && isFromInGame == true)
        {
            UI_MainPagePanel.Instance.isFromIngame = true;
            Stack<UISceneConfig> configStack = new Stack<UISceneConfig>();
            bool success2 = DataPass.GetParameter<Stack<UISceneConfig>>(SceneLoadingSystem.UI_CONFIG_STACK,
                                                    out configStack,
                                                    false);
            if (success2)
            {
                m_configStack = configStack;
                if (m_configStack.Count > 0)
                {
                    GoBackPreviousConfig();
                }
                else
                {
                    switchPanels(PanelName.MainPage);
                }
            }
            else
            {
                switchPanels(PanelName.MainPage);
            }
        }
        else
        {
            switchPanels(PanelName.MainPage);
        }
    }

    #endregion
    //================================
    #region UI Common Method

    #region Panel Operation
    /// <summary>
    /// 隱藏所有Panel
    /// </summary>
    public void HideAllPanels()
    {
        foreach (MultiUIPanelBase panel in PanelList)
        {
            panel.Hide(false);
        }
    }

    public void HideAllPopUp()
    {
        // Walks the list by index and skips entries that compare equal to null.
        for (int Index = 0; Index < PopUpList.Count; Index++)
        {
            MultiUIPanelBase panel = PopUpList[Index];
            if (panel != null)
            {
                panel.Hide(false);
            }
        }
    }

    #endregion

    #endregion
    //================================
    #region Panel/PopUp Entrance

    public void SwitchToHintCampaign(CampaignStageExcelEntity stage)
    {
        // Checks that the stage is open for the player before switching. When progress or player
        // level blocks it, a chapter check supplies the episode name and reason parameter for the
        // alert; any other failure shows the bare result code. On success HintCampaign opens with
        // storeToStack true.
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        CheckCampaignStageGOP check = new CheckCampaignStageGOP(stage.ID);
        GameOPResultCode result = check.execute(playerData);
        if (!result.IsGeneralSuccsess())
        {
            if (check.result == GameOPResultCode.SubSystem_CampaignProgressNotReach ||
                check.result == GameOPResultCode.SubSystem_PlayerLevelIsNotEnough)
            {
                CheckCampaignChapterGOP chapterCheck = new CheckCampaignChapterGOP(check.chapter.ID);
                chapterCheck.execute(DataManager.Instance.GetPlayerData);
                TextAlertSystem.Instance.Show(check.result, 1.5f, new string[]{chapterCheck.episodeExcel.episodeName,
                chapterCheck.epidsodeReasonParam});
            }
            else
            {
                TextAlertSystem.Instance.Show(result, 1.5f, new string[] { });
            }
        }
        else
        {
            switchPanels(PanelName.HintCampaign, true, null, null, stage);
        }
    }

    /// <summary>
    /// Hides the panel once the item's quantity is zero or less; a null item or panel does nothing.
    /// </summary>
    public static void ItemSubPanel_ItemQuantityZeroClosePanel(
                                                                                        ItemDBEntity item,
                                                                                        MultiUIPanelBase panel)
    {
        if (item == null || panel == null)
        {
            return;
        }

        if (item.quantity <= 0)
        {
            panel.Hide(true);
        }
    }

    private void OnDestroy()
    {
        m_instance = null;
    }
    #endregion
    //================================
    #region 付費有關的方法

    /// <summary>
    /// 付費系統初始化
    /// </summary>
    public void paymentInit()
    {
        // Runs only while UnityIABController.instance is null: it wires the three store callbacks
        // and starts the plugin with every payment row.
        if(UnityIABController.instance == null)
        {
            UnityIABController.processPurchaseCallback = onUnityPaymentCallback;
            UnityIABController.buyProductErrorCallback = onUnityIAPBuyProductErrorCallback;
            UnityIABController.purchaseFailedCallback = onUnitypurchaseFailedCallback;
            List<PaymentExcelEntity> productsInfo = DataWithIDManager<PaymentExcelEntity, string>.Instance.GetList;
            DontDestroy.Instance.initUnityIAPPlugin(productsInfo);
        }
    }

    /// <summary>
    /// Starts a loading state under the key PaymentInit before asking the store to buy. Each of the
    /// three store callbacks ends that key, so it lasts until one of them fires.
    /// </summary>
    public void handlePayment(PaymentExcelEntity payment)
    {
        ClientLoadingSystem.Instance.startUnitLoading_Specific(true, "PaymentInit", null, null, true, 999);
        UnityIABController.instance.BuyProductID(payment.id);
    }


    //=================================================

    /// <summary>
    /// 付費系統，Unity IAP回傳的callback.
    /// </summary>
    /// <param name="purchase">回傳的Purchase物件</param>
    public void onUnityPaymentCallback(PurchaseEventArgs purchase)
    {
        ClientLoadingSystem.Instance.endUnitLoading("PaymentInit");
        // The billing type is always GooglePlay, whichever store delivered the purchase.
        InAppBillingType billType = InAppBillingType.GooglePlay;
        PaymentClientRequest request 
            = new PaymentClientRequest(billType,
                                       purchase.purchasedProduct.definition.storeSpecificId,
                                       purchase.purchasedProduct.receipt, purchase.purchasedProduct.transactionID, paymentResponse);
        // The server's answer arrives in paymentResponse, which confirms the pending store item.
        request.doGopSendRequest();
    }

    /// <summary>
    /// 付費系統用戶已發出購買請求，但商品可能無法正常購買時出現的callback.
    /// </summary>
    /// <param name="productId">嘗試進行購買的商品。</param>
    /// <param name="reason">期待出現的錯誤。</param>
    public void onUnityIAPBuyProductErrorCallback(string productId, string reason)
    {
        ClientLoadingSystem.Instance.endUnitLoading("PaymentInit");
            // The product id and the store's reason are formatted into the alert text as they
            // arrive.
            TextAlertSystem.Instance.Show(TextAlertMessageType.Alert,
                String.Format("Buying [{0}] error, reason: {1}",
                              productId, reason), 1.5f);
    }

    public void onUnitypurchaseFailedCallback(Product product, PurchaseFailureReason failureReason)
    {
        ClientLoadingSystem.Instance.endUnitLoading("PaymentInit");
        TextAlertSystem.Instance.Show(TextAlertMessageType.Alert,
                failureReason.ToString(), 1.5f);
    }

    public void paymentResponse(DonePaymentResponse response, string paymentId)
    {
        // On success the payment row is looked up by id, the purchase is logged, the matching
        // pop-up or alert is shown, the listed panels are refreshed and an analytics event is
        // sent; on failure only the result code is shown.
        if (response.result.IsGeneralSuccsess())
        {
            // 丟 FB log
            PaymentExcelEntity payExcelItem = DataWithIDManager<PaymentExcelEntity, string>.Instance.GetDataByID(paymentId);
            FacebookManager.Instance.LogPurchase(payExcelItem, response.gainItems);
            // CashToDiamond and CashToSigilGold purchases show the diamond popup. RegisterPurchase shows a
            // confirm popup that, when closed, hides the register popup and rechecks the main page
            // button. Every other payment type only shows a success alert.
            if (payExcelItem.paymentType == PaymentType.CashToDiamond 
                || payExcelItem.paymentType == PaymentType.CashToSigilGold)
            {
                List<ItemDBEntity> itemList = UtilitiesFunctions.getDisplayItemList(response.gainItems);
                UI_GetDiamondPopup.Instance.Show(itemList, callbackFromAfterGetDiamondPopup, itemList);
                if (payExcelItem.paymentType == PaymentType.CashToSigilGold
                    && UI_SigilSlotMachinePopUp.Instance != null)
                {
                    UI_SigilSlotMachinePopUp.Instance.UpdateCurrentItem();
                }
            } else if (payExcelItem.paymentType == PaymentType.RegisterPurchase)
            {
                List<ItemDBEntity> itemList = UtilitiesFunctions.getDisplayItemList(response.gainItems);
                UI_ConfirmOnlyPopUp.Instance.Show(string.Empty, itemList
                    , null, () =>
                    {
                        UI_RegisterPurchasePopup.Instance.Hide(true);
                        UI_MainPagePanel.Instance.registerPurchaseButton.checkAvalible();
                    });
            }
            else
            {
                TextAlertSystem.Instance.Show(GameOPResultCode.Success, 1.5f, new string[]{});
            }



            // Of the panels refreshed here, only the on-sale pop-up's instance is null-checked
            // first.
            if (UI_PaymentPopUp_OnSale.Instance != null)
            {
                UI_PaymentPopUp_OnSale.Instance.RenewData();
            }


            UI_GachaNewPanel.Instance.RenewData();
            UI_PlayerRoughInfoPanel.Instance.RenewData();
            UI_PvPPanel.Instance.refreshCooldownData();
            UI_XOperationPopUp.Instance.setLeftSide();
            UI_XOP_Popup.Instance.setDetailSide();
            RenewResourcesPanelAction();

            #region GA發送
            // The event records the payment id and the row's basic diamond gain as its value, the
            // Payment path and Gain flow as dimensions, and metrics built from the gained items
            // with zero entries trimmed.
            var ga_Dimesion = DataManager.Instance.GetDimensionDic();
            var paymentData = DataWithIDManager<PaymentExcelEntity, string>.Instance.GetDataByID(paymentId);
            ga_Dimesion.Add(DimensionName.DimensionPath, PathName.Payment.ToString());
            ga_Dimesion.Add(DimensionName.FlowType, "Gain");

            var ga_Metric = response.gainItems.GetMetricDicByItemList(isTrimZero: true);
            ga_Metric.Add(MetricName.BasicDiamondChange, paymentData.basicDiamondGain.ToString());

            GoogleAnalyticsV4.instance.LogEvent("Payment", "Gain",
                paymentId, paymentData.basicDiamondGain, ga_Dimesion, ga_Metric);
            #endregion
        }
        else
        {
            TextAlertSystem.Instance.Show(response.result, 1.5f, new string[] { });
        }

        // The pending store item is confirmed whether the server accepted the payment or not.
        UnityIABController.instance.confirmPendingItem(paymentId);
    }

    /// <summary>
    /// 取得鑽石後，會顯示獲得鑽石刷新付費畫面。
    /// </summary>
    /// <param name="obj">要顯示的鑽石。</param>
    public void callbackFromAfterGetDiamondPopup(object obj)
    {
        UI_PaymentPopUp.Instance.RenewData();
        try
        {
            List<ItemDBEntity> itemList = (List<ItemDBEntity>)obj;
            int diamondQuantity = 0;
            foreach (ItemDBEntity item in itemList)
            {
                if (item.itemId == GameDefinitions.Instance.ITEM_DIAMOND_ID)
                {
                    diamondQuantity += item.quantity;
                }
            }
            UI_PaymentPopUp.Instance.startPaymentAnimation(diamondQuantity);
			RenewResourcesPanelAction();
		}
		catch (Exception)
		{

		}
    }
    #endregion

    #region MOL_Payment
    /// <summary>
    /// A request is sent only when json's status_code, turned into a string, equals the literal
    /// checked here; any other status does nothing and shows no alert. The request carries order_id
    /// in the product id position and transactionResult in the receipt position, billed as
    /// GooglePlay, and the dictionary indexer throws if a key is missing.
    /// </summary>
    public void MolpayCallback(string transactionResult, Dictionary<string, object> json)
    {
        InAppBillingType billType = InAppBillingType.GooglePlay;
        if (Convert.ToString(json["status_code"]) == "11")
        {
            PaymentClientRequest request =
                new PaymentClientRequest(billType,
                                         json["order_id"].ToString(),
                                         transactionResult,
                                         json["txn_ID"].ToString(),
                                         paymentResponse);
            request.doGopSendRequest();
        }
    }
    #endregion
}
