/*
 * Sets up the battle scene's controller. In Awake it reads the game mode and that mode's fight
 * data from DataPass, fills the hero and enemy data lists, and builds the wave table, time limit,
 * story ids and background music for that mode. It then clears the spawn flags on every wave
 * entry. The static instance is set in Awake and cleared in OnDestroy, which also clears both data
 * lists, so other code reaches the controller only between those calls. The read-only properties
 * expose wave counters, end and pause flags, unit lists and the position range table, all kept by
 * the rest of this partial class.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using UnityEngine.UI;

public partial class BattleContorller : MonoBehaviour
{
    /// <summary>
    /// Assigned unconditionally in Awake, so a controller that wakes later replaces an earlier one.
    /// It is set back to null in OnDestroy.
    /// </summary>
    private static BattleContorller m_instance;

    // Main camera
    public Camera uiMainCamera;

    public CanvasGroup uiCanvasGroup;
    public CanvasGroup storyCanvasGroup;

    /// <summary>
    /// This holds the inspector default. Awake overwrites it with the INGAME_MODE parameter
    /// whenever DataPass holds one.
    /// </summary>
    public GameMode m_gameMode;

    public GameObject m_characterContainer;
    public GameObject m_characterSpawner;
    public GameObject m_benchCharacterContainer;

    public GameObject m_enemyContainer;
    public GameObject m_enemySpawner;

    // Main Camera
    public CameraFollow m_mainCamera;

    // Ground and back
    public Transform m_ground;
    /// <summary>
    /// Hidden in Awake for PVP, SummitPVP and RealPVP, but only when both that mode's fight data
    /// and the come-from-scene parameter were passed.
    /// </summary>
    public Transform m_ground_back;

    // Mask
    public SpriteRenderer m_blackMask;
    public SpriteRenderer m_yellowLightMask;

    /// <summary>
    /// Shown and initialized only in PVP, with the arena enemy data and false.
    /// </summary>
    public PVPMemberInfoController uiStartingData;
    /// <summary>
    /// Shown and initialized only in SummitPVP, using the first hero group of each side and 1 as
    /// the last argument.
    /// </summary>
    public SummitPVPMemberInfoController uiStartingSummitData;
    /// <summary>
    /// Used by both PVP and SummitPVP: Init in PVP, InitForSummit without the trailing number in
    /// SummitPVP.
    /// </summary>
    public PVPMemberInfoController uiPVPData;

    public SummitWaveController summitWaveController;

    public string m_tempCharName = string.Empty;
    public int m_testEnemyCount = 1;

    public GameObject enemyGemObj;

    /// <summary>
    /// Both objects are deactivated at the very start of Awake, before the mode is read, so every
    /// mode starts with them off.
    /// </summary>
    public GameObject m_RealPvpObj, m_RealPvpEnemyGame;

    // Controller state
    private bool m_isEndGame;
    private EndGameState m_endState;
    private StartGameState m_startState;
    private BeginState m_beginState;
    private bool m_isPause;

    private int m_currentWave;
    private float m_waveTimeCounter;
    private float m_timeCounter;

    /// <summary>
    /// Elapsed time that GameTime subtracts from s_waveTime.
    /// </summary>
    private float m_gameTimeCounter;

    private Vector3 m_groundInitPosition = Vector3.zero;
    /// <summary>
    /// Seconds allowed for the fight as read by GameTime. It stays 99 unless Awake loads a limit
    /// for the mode: the stage TimeLimit for NormalFight, GuildDungeon and CoopFight, and a
    /// GameDefinitions value for the arena modes and FarQuest.
    /// </summary>
    private float s_waveTime = 99;
    /// <summary>
    /// This value has several sources. For NormalFight, GuildDungeon and CoopFight it is the number
    /// of stage waves that are not BigBoss. In FarQuest it is the count of the quest's wave table.
    /// In test modes it stays 99, which is also how many default waves Awake builds.
    /// </summary>
    private int s_maxWave = 99;
    /// <summary>
    /// Counted before any raid boss wave is appended, so an appended raid wave never changes this
    /// total.
    /// </summary>
    private int s_maxWaveIncludeBigBoss = 99;
    /// <summary>
    /// The wave list the fight plays. Awake builds it for test modes, copies the stage list into a
    /// new list for stage and coop fights, or takes the list returned for FarQuest as is.
    /// </summary>
    private List<StageWaveExcelEntity> s_waveEnemy = new List<StageWaveExcelEntity>();

    private IEnumerator m_maskFadeOut;
    private bool m_isMaskFading;

    private List<MaskCaller> m_maskCallerList = new List<MaskCaller>();
    private List<NewMaskCaller> m_newMaskCallerList = new List<NewMaskCaller>();

    /// <summary>
    /// Units in the fighting area; BattleHeroList and the hero position properties read from it.
    /// </summary>
    private List<BattleUnitController> m_charaList = new List<BattleUnitController>();
    /// <summary>
    /// Units kept out of the fighting area.
    /// </summary>
    private List<BattleUnitController> m_benchCharaList = new List<BattleUnitController>();
    private List<BattleUnitController> m_enemyList = new List<BattleUnitController>();
    private List<BattleUnitController> m_NonRemoveEnemyList = new List<BattleUnitController>();

    private Animator cutInAnimator;

    public GemEnergyData allyGemEnergy = new GemEnergyData();
    public GemEnergyData enemyGemEnergy = new GemEnergyData();

    public float RUN_SPEED_RATIO = 1f;
    public float HORIZONTAL_KNOCK_RATIO = 1;
    public float VERTICAL_KNOCK_RATIO = 1;

    public float SPEEDUP_RANGE = 12;
    public float SPEEDUP_DENOMINATOR = 10;

    public float ATTACK_SPEED_RATIO = 1;

    public float RANGE_RUNBACK_RATIO = 0.5f;
    public float ALL_MODEL_SIZE = 1f;

    public float MINIMUN_DISTANCE_BETWEEN_POSITIONS = 5f;

    /// <summary>
    /// The four story ids stay -1 unless Awake loads NormalFight or GuildDungeon data while
    /// DataManager's isShowStory is set.
    /// </summary>
    private int storyStart = -1;
    private int storyBeforeLast = -1;
    private int storyFinish = -1;
    private int storyLose = -1;
    /// <summary>
    /// Filled from INGAME_COME_FROM_SCENE. In every non-test mode, Awake loads fight data only when
    /// this parameter and the mode's own fight data parameter are both present.
    /// </summary>
    public string comeFromScene = string.Empty;

    private bool hasBoss;
    private bool isResponsePrepared;
    private long raidBossMaxHP;

    /// <summary>
    /// Inspector list that IngamePositionRangeTable turns into a dictionary on first read.
    /// </summary>
    public List<IngamePositionRange> IngamePositionRangeList = new List<IngamePositionRange>();
    private Dictionary<IngamePosition, IngamePositionRange> m_IngamePositionRangeTable = null;

    private bool isGoingToGameHall = false;

    public BattleContorller()
    {

    }
    /// <summary>
    /// Returns null before any controller has woken and again after OnDestroy.
    /// </summary>
    public static BattleContorller Instance { get { return m_instance; } }

    private GameObject cutInObject;
    private Vector2 m_origCameraXRegion = Vector2.one;

    private BattleUnitController PlayerSide_Pivot;

    public NormalFightData normalFightData;
    public CoopFightData coopFightData;
    public ArenaFightData arenaFightData;
    public FarQuestFightData farQuestFightData;
    public SummitPVPFightData summitPvpFightData;

    public SecondInfoController allyIconInfoArea;
    public SecondInfoController pvpAllyIconInfoArea;
    public SecondInfoController pvpEnemyIconInfoArea;
    public SecondInfoController realPvpAllyIconInfoArea;
    public SecondInfoController realPvpEnemyIconInfoArea;

    private void Awake()
    {
        if(m_RealPvpObj != null)
        {
            m_RealPvpObj.SetActive(false);
        }
        if(m_RealPvpEnemyGame != null)
        {
            m_RealPvpEnemyGame.SetActive(false);
        }
        
        GameMode ingameMode;
        // If DataPass has no INGAME_MODE entry, the serialized m_gameMode is kept.
        bool hasIngameModeParam = DataPass.GetParameter(SceneLoadingSystem.INGAME_MODE, out ingameMode);
        m_gameMode = hasIngameModeParam ? ingameMode : m_gameMode;

        m_instance = this;
        // Records the camera follow limits as they stand at Awake: x holds the minimum X and y the
        // maximum X.
        m_origCameraXRegion.x = m_mainCamera.minXAndY.x;
        m_origCameraXRegion.y = m_mainCamera.maxXAndY.x;

        if (storyPopup != null)
        {
            storyPopup.Hide();
        }

        // Sends a screen hit named after the mode, such as "InGame_PVP", together with
        // DataManager's dimension dictionary.
        if (GoogleAnalyticsV4.instance != null)
        {
            GoogleAnalyticsV4.instance.LogScreen("InGame_" + m_gameMode.ToString(),
                DataManager.Instance.GetDimensionDic(), null);
        }

        // Test modes read no passed-in data. They initialize the hero and enemy lists without data
        // and build s_maxWave default waves. Only Test, not InfinityTest, makes m_isTest true.
        if (m_gameMode == GameMode.Test || m_gameMode == GameMode.InfinityTest)
        {
            HeroDataList.initialize();
            EnemyDataList.initialize();

            // Create the waves set as default
            for (int i = 0; i < s_maxWave; i++)
            {
                // Each default wave holds three monster entries at 0, 2 and 3 seconds with counts
                // 3, 1 and 2, id -1 and level i + 1. Size grows by 0.2 per wave and is capped at
                // 5: index 0 gets size 1, index 10 gets 3, and from index 20 onward the size is 5.
                s_waveEnemy.Add(new StageWaveExcelEntity());
                s_waveEnemy[i].displayWaveType = DisplayWaveType.Wave;
                s_waveEnemy[i].displayWaveCount = i + 1;
                s_waveEnemy[i].stageWaveData = new List<StageWaveEntry>();

                s_waveEnemy[i].stageWaveData.Add(new StageWaveEntry()
                {
                    eventType = StageWaveEventType.Monster,
                    seconds = 0,
                    count = 3,
                    id = -1,
                    size = Mathf.Min(1 + i * 0.2f, 5),
                    realLevel = i + 1
                });
                s_waveEnemy[i].stageWaveData.Add(new StageWaveEntry()
                {
                    eventType = StageWaveEventType.Monster,
                    seconds = 2f,
                    count = 1,
                    id = -1,
                    size = Mathf.Min(1 + i * 0.2f, 5),
                    realLevel = i + 1
                });
                s_waveEnemy[i].stageWaveData.Add(new StageWaveEntry()
                {
                    eventType = StageWaveEventType.Monster,
                    seconds = 3f,
                    count = 2,
                    id = -1,
                    size = Mathf.Min(1 + i * 0.2f, 5),
                    realLevel = i + 1
                });
            }

        }
        else if (m_gameMode == GameMode.NormalFight || m_gameMode == GameMode.GuildDungeon)
        {
            bool hasNormalFightParam = DataPass.GetParameter(SceneLoadingSystem.NORMAL_FIGHT_DATA, out normalFightData);
            bool hasComeFromSceneParam = DataPass.GetParameter(SceneLoadingSystem.INGAME_COME_FROM_SCENE, out comeFromScene);

            if (hasNormalFightParam)
            {
                if (hasComeFromSceneParam)
                {
                    HeroDataList.initializeWithData(normalFightData.playerHeroTeam, false);
                    EnemyDataList.initializeWithData(normalFightData);

                    // The stage's own limit replaces the default of 99 for this fight.
                    s_waveTime = normalFightData.stageData.TimeLimit;

                    List<ItemDBEntity> itemList = normalFightData.getDisplayItemList(DataManager.Instance.GetPlayerData);

                    foreach (ItemDBEntity item in itemList)
                    {
                        string icon = item.excelData.itemPic;
                        int quantity = item.quantity;
                    }

                    if (DataManager.Instance.isShowStory)
                    {
                        storyStart = normalFightData.stageData.storyStart;
                        storyBeforeLast = normalFightData.stageData.storyBeforeLast;
                        storyFinish = normalFightData.stageData.storyFinish;
                        storyLose = normalFightData.stageData.storyLose;
                    }

                    // A new list, so appending the raid boss wave below leaves the stage's
                    // stageWaveList unchanged, although the wave objects inside are shared.
                    s_waveEnemy = new List<StageWaveExcelEntity>(normalFightData.stageData.stageWaveList);

                    // Only non-BigBoss waves count. For example, five stage waves whose last is
                    // BigBoss give MaxWave 4 and MaxWaveIncludeBigBoss 5.
                    s_maxWave = (from w in s_waveEnemy
                                 where w.displayWaveType != DisplayWaveType.BigBoss
                                 select w).Count();

                    s_maxWaveIncludeBigBoss = s_waveEnemy.Count;
                        
                    // With episode id "RaidBoss" the stage waves are dropped and the boss wave
                    // becomes the only one; otherwise the boss wave is appended after the stage
                    // waves. Either way both wave counts keep the stage values computed above.
                    if (normalFightData.raidBoss != null)
                    {
                        if(normalFightData.episodeId == "RaidBoss")
                        {
                            s_waveEnemy = new List<StageWaveExcelEntity>();
                        }
                        s_waveEnemy.Add(normalFightData.raidBoss.getBossWaveExcelData());
                        
                    }

                    // A non-null BGM must name a PlayAudioType member, since Enum.Parse throws
                    // otherwise. A null BGM falls back to BGM_Battle.
                    if (normalFightData.stageData.BGM != null)
                        bgmType = (PlayAudioType)System.Enum.Parse(typeof(PlayAudioType), normalFightData.stageData.BGM);
                    else
                        bgmType = PlayAudioType.BGM_Battle;
                }
            }
        }
        else if (m_gameMode == GameMode.PVP)
        {
            bool hasArenaFightParam = DataPass.GetParameter(SceneLoadingSystem.ARENA_FIGHT_DATA, out arenaFightData);
            bool hasComeFromSceneParam = DataPass.GetParameter(SceneLoadingSystem.INGAME_COME_FROM_SCENE, out comeFromScene);

            if (hasArenaFightParam)
            {
                if (hasComeFromSceneParam)
                {
                    // The arena fight has no back ground layer. The enemy team comes from the
                    // opponent's arenaDefendTeam rather than from waves, so s_waveEnemy stays
                    // empty here.
                    m_ground_back.gameObject.SetActive(false);

                    s_waveTime = GameDefinitions.Instance.ARENA_BATTLE_TIME_LIMIT;

                    HeroDataList.initializeWithData(arenaFightData.playerHeroTeam, false);
                    EnemyDataList.initializeWithData(arenaFightData.enemyData.arenaDefendTeam);

                    uiStartingData.gameObject.SetActive(true);
                    uiStartingData.Init(arenaFightData.enemyData, false);

                    uiPVPData.gameObject.SetActive(true);
                    uiPVPData.Init(arenaFightData.enemyData, false);
                }
            }

            // Set even when the arena data is missing, unlike the stage-based modes.
            bgmType = PlayAudioType.BGM_Battle;

        }
        else if (m_gameMode == GameMode.FarQuest)
        {
            bool hasFarQuestFightParam = DataPass.GetParameter(SceneLoadingSystem.FARQUEST_FIGHT_DATA, out farQuestFightData);
            bool hasComeFromSceneParam = DataPass.GetParameter(SceneLoadingSystem.INGAME_COME_FROM_SCENE, out comeFromScene);

            if (hasFarQuestFightParam)
            {
                if (hasComeFromSceneParam)
                {
                    HeroDataList.initializeWithData(farQuestFightData.playerHeroTeam, true);
                    EnemyDataList.initializeWithData(farQuestFightData);

                    s_waveTime = GameDefinitions.Instance.FARQUEST_BATTLE_TIME_LIMIT;
                    // Waves are built for the quest's monster level, while the count comes from
                    // waveExcelEntityList. There is no BigBoss split here, so both wave counts are
                    // equal.
                    s_waveEnemy = farQuestFightData.enemyData.stageExcelEntity.getStageWaveExcelEntityList(farQuestFightData.monsterLevel);

                    s_maxWave = farQuestFightData.enemyData.stageExcelEntity.waveExcelEntityList.Count;
                    s_maxWaveIncludeBigBoss = s_maxWave;

                }
            }
            bgmType = PlayAudioType.BGM_Battle;
        }
        else if (m_gameMode == GameMode.SummitPVP)
        {
            bool hasArenaFightParam = DataPass.GetParameter(SceneLoadingSystem.SUMMITARENA_FIGHT_DATA, out summitPvpFightData);
            bool hasComeFromSceneParam = DataPass.GetParameter(SceneLoadingSystem.INGAME_COME_FROM_SCENE, out comeFromScene);

            if (hasArenaFightParam)
            {
                if (hasComeFromSceneParam)
                {
                    m_ground_back.gameObject.SetActive(false);

                    s_waveTime = GameDefinitions.Instance.ARENA_BATTLE_TIME_LIMIT;
                    // Only the first player and enemy hero groups are used.
                    HeroDataList.initializeWithData(summitPvpFightData.playerHeroes[0].heroes, false, true);
                    Dictionary<HeroDBEntity, SingleHeroFightData> testEnemyInfo = new Dictionary<HeroDBEntity, SingleHeroFightData>();
                    foreach (HeroDBEntity hero in summitPvpFightData.enemyHeroes[0].heroes)
                    {
                        // Each enemy hero is keyed by its own entity with 100f and 0. Adding the
                        // same hero entity twice would make Dictionary.Add throw.
                        testEnemyInfo.Add(hero, new SingleHeroFightData(hero.heroId, 100f, 0));
                    }

                    EnemyDataList.initializeWithData(testEnemyInfo);

                    uiStartingSummitData.gameObject.SetActive(true);
                    uiStartingSummitData.InitForSummit(summitPvpFightData.playerHeroes[0].heroes, summitPvpFightData.enemyHeroes[0].heroes, summitPvpFightData.enemyData, 1);

                    uiPVPData.gameObject.SetActive(true);
                    uiPVPData.InitForSummit(summitPvpFightData.playerHeroes[0].heroes, summitPvpFightData.enemyHeroes[0].heroes, summitPvpFightData.enemyData);
                }
            }

            bgmType = PlayAudioType.BGM_Battle;

        }
        else if (m_gameMode == GameMode.CoopFight)
        {
            // The three callbacks are attached before the coop data is read, so they are in place
            // even when that data is missing.
            CoopPhotonManager.Instance.onMasterSwitchCallback += OnMasterSwitch_Callback;
            CoopPhotonManager.Instance.onLeftRoomCallback += OnLeftRoom_Callback;
            CoopPhotonManager.Instance.onOtherLeftRoomCallback += OnOtherLeaveRoom_Callback;

            bool hasCoopFightParam = DataPass.GetParameter(SceneLoadingSystem.COOP_FIGHT_DATA, out coopFightData);
            
            bool hasComeFromSceneParam = DataPass.GetParameter(SceneLoadingSystem.INGAME_COME_FROM_SCENE, out comeFromScene);

            if (hasCoopFightParam)
            {
                if (hasComeFromSceneParam)
                {
                    // Storing the coop data as normalFightData compiles only because CoopFightData
                    // can stand where NormalFightData is expected. Code that reads normalFightData
                    // therefore sees the coop fight.
                    normalFightData = coopFightData;

                    HeroDataList.initializeWithData(coopFightData.heroList, false, false);
                    EnemyDataList.initializeWithData(coopFightData);

                    s_waveTime = coopFightData.stageData.TimeLimit;

                    // Copied into a new list for the same reason as the stage fight, so a raid
                    // wave added below does not touch the stage's list.
                    s_waveEnemy = new List<StageWaveExcelEntity>(coopFightData.stageData.stageWaveList);

                    s_maxWave = (from w in s_waveEnemy
                                 where w.displayWaveType != DisplayWaveType.BigBoss
                                 select w).Count();

                    s_maxWaveIncludeBigBoss = s_waveEnemy.Count;

                    if (coopFightData.raidBoss != null)
                    {
                        if (coopFightData.episodeId == "RaidBoss")
                        {
                            s_waveEnemy = new List<StageWaveExcelEntity>();
                        }
                        s_waveEnemy.Add(coopFightData.raidBoss.getBossWaveExcelData());
                        

                    }

                    if (coopFightData.stageData.BGM != null)
                        bgmType = (PlayAudioType)System.Enum.Parse(typeof(PlayAudioType), coopFightData.stageData.BGM);
                    else
                        bgmType = PlayAudioType.BGM_Battle;
                }
            }
        }
        else if (m_gameMode == GameMode.RealPVP)
        {
            // Reads the same ARENA_FIGHT_DATA key as PVP but opens none of the PVP info panels.
            bool hasArenaFightParam = DataPass.GetParameter(SceneLoadingSystem.ARENA_FIGHT_DATA, out arenaFightData);
            bool hasComeFromSceneParam = DataPass.GetParameter(SceneLoadingSystem.INGAME_COME_FROM_SCENE, out comeFromScene);

            if (hasArenaFightParam)
            {
                if (hasComeFromSceneParam)
                {
                    m_ground_back.gameObject.SetActive(false);

                    s_waveTime = GameDefinitions.Instance.ARENA_BATTLE_TIME_LIMIT;

                    HeroDataList.initializeWithData(arenaFightData.playerHeroTeam, false);
                    EnemyDataList.initializeWithData(arenaFightData.enemyData.arenaDefendTeam);
                }
            }

            bgmType = PlayAudioType.BGM_Battle;

            // Called whenever the mode is RealPVP, whether or not the arena data was found.
            CoopDelegateManager.Instance.StartRealPVPMode();
        }

        // The waves' entries are the tables' own, marked as they spawn: each fight starts with them unsummoned.
        foreach (StageWaveExcelEntity wave in s_waveEnemy)
        {
            // The reset also covers a raid boss wave appended above. In test modes it covers the
            // default entries just built.
            wave.stageWaveData.ForEach(entry => entry.isSummon = entry.isSummoning = false);
        }

        // In test modes, or when a stage or coop mode's data was missing, bgmType keeps its
        // serialized value here.
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.PlayBGM(bgmType);
        }
    }

    public PlayAudioType bgmType;

    private void OnDestroy()
    {
        // Clearing the instance first makes Instance return null for anything that runs during the
        // remaining teardown.
        m_instance = null;

        // The static hero and enemy data lists are emptied so the next battle's Awake starts from
        // fresh data.
        EnemyDataList.Clear();
        HeroDataList.Clear();
        if (RG_Ingame_BridgeMaster.instance != null)
            RG_Ingame_BridgeMaster.instance.Clear();
    }

    /// <summary>
    /// Whether the game is in test mode.
    /// </summary>
    public bool m_isTest
    {
        // Returns true only for Test; InfinityTest also builds default waves but makes this false.
        get { return m_gameMode == GameMode.Test; }
    }

    /// <summary>
    /// Whether the game is over.
    /// </summary>
    public bool IsEndGame
    {
        get { return m_isEndGame; }
    }

    /// <summary>
    /// Whether the game is stopped.
    /// </summary>
    public bool IsPause
    {
        get { return m_isPause; }
    }

    /// <summary>
    /// How did the game end.
    /// </summary>
    public EndGameState EndState
    {
        get { return m_endState; }
    }

    /// <summary>
    /// How did the game begin.
    /// </summary>
    public StartGameState StartState
    {
        get { return m_startState; }
    }

    /// <summary>
    /// The game time left of current wave.
    /// </summary>
    public float GameTime
    {
        // Time left in the fight: with s_waveTime at 90 and m_gameTimeCounter at 30 this returns
        // 60.
        get { return s_waveTime - m_gameTimeCounter; }
    }

    /// <summary>
    /// The index of current wave.
    /// </summary>
    public int CurrentWave
    {
        get { return m_currentWave; }
    }

    /// <summary>
    /// total number of waves
    /// </summary>
    public int MaxWave
    {
        get { return s_maxWave; }
    }

    public int MaxWaveIncludeBigBoss
    {
        get { return s_maxWaveIncludeBigBoss; }
    }

    /// <summary>
    /// A copy of character list.
    /// </summary>
    public List<BattleUnitController> CharaList
    {
        // Returns the controller's own list, not a copy, so anything a caller adds or removes
        // changes the battle's roster.
        get { return m_charaList; }
    }

    /// <summary>
    /// A copy of character list which is out of ingame area.
    /// </summary>
    public List<BattleUnitController> BenchCharaList
    {
        get { return m_benchCharaList; }
    }

    public List<BattleUnitController> BattleHeroList
    {
        get
        {
            // A new list is built on every read and holds only non-null units that are not dead.
            // Callers may change it without touching m_charaList, but each read allocates.
            List<BattleUnitController> temp = new List<BattleUnitController>();
            foreach (BattleUnitController ch in m_charaList)
            {
                if (ch != null && !ch.IsDead)
                {
                    temp.Add(ch);
                }
            }
            return temp;
        }
    }

    public List<BattleUnitController> BattleEnemyList
    {
        get
        {
            // The same filtering as BattleHeroList, applied to m_enemyList.
            List<BattleUnitController> temp = new List<BattleUnitController>();
            foreach (BattleUnitController en in m_enemyList)
            {
                if (en != null && !en.IsDead)
                {
                    temp.Add(en);
                }
            }
            return temp;
        }
    }

    public Transform MostRightHero
    {
        get
        {
            // Scans m_charaList directly, skipping only null entries, so a dead hero can still be
            // returned. The result is null when the list is empty.
            Transform mostRight = null;
            float mostRightDiff = Mathf.NegativeInfinity;
            foreach (BattleUnitController ch in m_charaList)
            {
                if (ch != null)
                {
                    Vector3 pos = ch.transform.position;
                    if (pos.x > mostRightDiff)
                    {
                        mostRight = ch.transform;
                        // Because the test is strict, when two heroes share the same X the one
                        // earlier in the list is kept.
                        mostRightDiff = ch.transform.position.x;
                    }
                }
            }
            return mostRight;
        }
    }

    public BattleUnitController MostLeftEnemy
    {
        get
        {
            BattleUnitController mostLeft = null;
            float mostLeftDiff = Mathf.Infinity;
            // Only living enemies are considered, through BattleEnemyList. The result is null when
            // none are left, and among enemies at equal X the first one wins.
            foreach (BattleUnitController en in BattleEnemyList)
            {
                Vector3 pos = en.transform.position;
                if (pos.x < mostLeftDiff)
                {
                    mostLeft = en;
                    mostLeftDiff = en.transform.position.x;
                }
            }
            return mostLeft;
        }
    }

    public BattleUnitController MostRightHeroUnit
    {
        get
        {
            BattleUnitController mostRight = null;
            float  mostRightDiff = Mathf.NegativeInfinity;
            // Unlike MostRightHero, this considers only living heroes and returns the unit itself
            // rather than its transform.
            foreach (BattleUnitController ch in BattleHeroList)
            {
                Vector3 pos = ch.transform.position;
                if (pos.x > mostRightDiff)
                {
                    mostRight = ch;
                    mostRightDiff = ch.transform.position.x;
                }
            }
            return mostRight;
        }
    }

    public float ATTACK_CHECK_MAXIMUM_RANGE
    {
        // A fixed 20 that does not scale with any of the ratio fields.
        get { return 20f; }
    }

    public Dictionary<IngamePosition, IngamePositionRange> IngamePositionRangeTable
    {
        get
        {
            // Built once, on first read. Entries added to IngamePositionRangeList afterward are
            // never picked up, and for a repeated position the first entry in the list wins.
            if (m_IngamePositionRangeTable == null)
            {
                m_IngamePositionRangeTable = new Dictionary<IngamePosition, IngamePositionRange>();

                foreach (IngamePositionRange element in IngamePositionRangeList)
                {
                    if (m_IngamePositionRangeTable.ContainsKey(element.ingamePosition) == false)
                        m_IngamePositionRangeTable.Add(element.ingamePosition, element);
                }
            }

            return m_IngamePositionRangeTable;
        }
    }

    private Queue<int> damageQueue = new Queue<int>();

    private List<int> coopPlayerList = new List<int>();
    public bool shouldUpdate = true;

    public Vector2 CAMERA_OFFSET_FRONT;
    public Vector2 CAMERA_OFFSET_MIDDLE;
    public Vector2 CAMERA_OFFSET_REAR;

    public delegate void TutorialPauseDelegate();

    public bool pauseWhenWaveStart;
    public TutorialPauseDelegate onTutorialPause;

    public delegate void UltimateCastDelegate(BattleUnitController botCont);

    public UltimateCastDelegate onUltimateCast;

    public GameObject fpsObject;
    public Text dpsText;

    public Animator chest_normal;
    public Animator chest_adv;

    public GameObject rewardPopup;

    public UI_StoryPopUp storyPopup;

    public bool forceNewCreateEnemyMoveToNone = false;

    public bool calculateDPS = false;

    private float totalDuringTimeForDPSCalculate = 0f;
    private float totalDuringTimeToPrintDPS = 0f;

    public Text gemRecoveryBaseText;
    public Text chainDecreaseSpeedText;

    private long totalDamage;

    private float maxDPS;

    #region DEFAULT STATS
    /// <summary>
    /// The base speed of 8 is scaled by RUN_SPEED_RATIO, so a ratio of 1.5 gives 12.
    /// </summary>
    public float RUN_SPEED { get { return 8f * RUN_SPEED_RATIO; } }
    #endregion

    public Button replaceButton;

    private int coopIndex;

    private bool isInit = false;

    private BattleUnitController storeUnit;

    public long CubeCount;
    public long FeverCount;
    public long MaxChain;
    public long MaxSingleDamage;
    public long TotalDamage;
}
