/*
 * Holds the client's game state in one scene component: the player data received from the server,
 * the locally cached client settings, and the latest responses to fight, quest and checkpoint
 * requests. Server messages arrive through callbacks registered on the client wrapper. The
 * campaign and fight handlers park each response in a public field for other code to read.
 * setPlayerData and HandleGetAllResponseEvents replace the player data and then rerun the
 * recompute step, which also re-attaches the level-up callback to the new instance. Banner flags
 * and decoration ids go to PlayerPrefs, while per-player client settings live inside the cached
 * ClientCacheData. The file also holds a keyed callback list with a gift singleton, a static
 * parameter store that by default removes values when read, asset path templates and a UI vertical
 * gradient effect.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;
using System;
using System.IO;
using Dorvimex.PhotonClient;
using System.Timers;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;

public class DataManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so Instance is null until this component has woken in a scene, and the last
    /// component to wake wins.
    /// </summary>
    private static DataManager m_instance;

    public string evrevioID = string.Empty;

    private PlayerData m_playerData;

    private bool m_isDataReady = false;

    private bool m_isRegisterServerCallback = false;

    private bool m_isRegisterCamapginCallback = false;

    private bool m_isRegisterLevelUpCallback = false;

    /// <summary>
    /// Last time each (operation name, main tag) pair was allowed to log; IsAbleToLog reads it and
    /// UpdateLogEventTime writes it.
    /// </summary>
    private Dictionary<DorvimexTuple<string, string>, DateTime> m_logEventTimeDic = new Dictionary<DorvimexTuple<string, string>, DateTime>();

    public bool isDuplicatedDisconnet = false;

    public bool hasLoginEvrevio = false;

    public PlayerArenaData arenaGateKeeperData = null;

    /// <summary>
    /// Arena opponent groups set by setArenaOpponentList and walked in order through the
    /// arenaOpponentCount cursor below.
    /// </summary>
    private List<ListOfPlayerArenaData> _arenaOpponentList = new List<ListOfPlayerArenaData>();
    /// <summary>
    /// Index into _arenaOpponentList. It is reset to zero when a list is set or cleared and
    /// advanced by getNextArenaOpponent.
    /// </summary>
    private int arenaOpponentCount = 0;
    public int inviteFriendCount = -1;

    /// <summary>
    /// Latest response of each kind, stored by the matching handler registered in
    /// registerCampaignCallback; each handler overwrites the previous value.
    /// </summary>
    public VictoryCampaignStageResponse victoryCampaignResponse = null;
    public FinishFarQuestResponse finishFarQuestResponse = null;
    public ArenaFinishFightResponse finishArenaResponse = null;
    public RealPVPFinishFightResponse finishRealPVPResponse = null;
    public SetGuildDungeonCheckPointResponse setGuildDungeonCheckPointResponse = null;
    public HyperArenaFinishFightResponse finishHyperArenaResponse = null;



    public VictoryCampaignStageRequest victoryCampaignRequest = null;
    public FinishFarQuestRequest finishFarQuestRequest = null;
    public ArenaFinishFightRequest finishArenaRequest = null;
    public RealPVPFinishFightRequest finishRealPVPRequest = null;
    public SetGuildDungeonCheckPointRequest setGuildDungeonCheckPointRequest = null;
    public HyperArenaFinishFightRequest finishHyperArenaRequest = null;

    public ChatData chatData = new ChatData();

    /// <summary>
    /// Level changes handed over by the player data's level-up callback, kept here for whatever
    /// code reads them afterwards.
    /// </summary>
    public Queue<DorvimexTuple<PlayerLevelExpData, PlayerLevelExpData>> levelQueue = null;

    public int fightStartWave = 1;

    /// <summary>
    /// Cooldowns in seconds, counted down to zero in Update.
    /// </summary>
    public float summitPvPcd = 0.0f;

    public float coopInviteBroadcastCd = 0.0f;

    public bool hasRaidBoss = false;

    public bool alreadySeeNews = false;


    public Dictionary<PlayerPartialData, List<HeroDBEntity>> allMercenaryData = new Dictionary<PlayerPartialData, List<HeroDBEntity>>();

    public List<HeroExcelEntity> orderingHeroForHeroList = new List<HeroExcelEntity>();

    /// <summary>
    /// Seen-state per banner id, lazily loaded from PlayerPrefs by getXopState and written back by
    /// modifyXopState.
    /// </summary>
    [ProtoMember(10)]
    public Dictionary<int, bool> xOpBannerState = null;


    public Dictionary<PlayerPartialData, HeroDBEntity> friendList = new Dictionary<PlayerPartialData, HeroDBEntity>();

    /// <summary>
    /// Returns the component that last ran Awake; it is not created on demand.
    /// </summary>
    public static DataManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    public Dictionary<int, XOperation_Gift_ServerRecord> serverGiftRecordTable = new Dictionary<int, XOperation_Gift_ServerRecord>();


    /// <summary>
    /// Returns the current player data, or null before any has been set, loaded or faked.
    /// </summary>
    public PlayerData GetPlayerData
    {
        get
        {
            if (m_playerData != null)
                return m_playerData;
            else
                return null;
        }
    }

    /// <summary>
    /// Goes through the recompute step so the new instance gets its time-based values refreshed and
    /// the level-up callback attached.
    /// </summary>
    public void setPlayerData(PlayerData playerData)
    {
        m_playerData = playerData;
        recomputeAllAfterGetDataFromServer();
    }

    public bool IsDataReady
    {
        get
        {
            return m_isDataReady;
        }
    }

    /// <summary>
    /// Finds the entry by comparing item1 and item2 of each key in turn, so the cost grows with the
    /// number of distinct pairs logged.
    /// </summary>
    public bool IsAbleToLog(string opName, string mainTag)
    {
        DorvimexTuple<string, string> key = m_logEventTimeDic.Keys.FirstOrDefault(k => k.item1 == opName && k.item2 == mainTag);

        // Logging is refused only while the last stamp plus CUSTOMLOG_TIME_PER_LOG is still in the
        // future; a pair never stamped is always allowed. The caller has to call
        // UpdateLogEventTime after logging for the throttle to take effect.
        if (key != null && m_logEventTimeDic[key] + GameDefinitions.Instance.CUSTOMLOG_TIME_PER_LOG > DateTime.Now)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Stamps the pair with the current time, adding a new key only when no existing key has the
    /// same two strings.
    /// </summary>
    public void UpdateLogEventTime(string opName, string mainTag)
    {
        DorvimexTuple<string, string> key = m_logEventTimeDic.Keys.FirstOrDefault(k => k.item1 == opName && k.item2 == mainTag);

        if (key != null)
        {
            m_logEventTimeDic[key] = DateTime.Now;
        }
        else
        {
            m_logEventTimeDic.Add(new DorvimexTuple<string, string>(opName, mainTag), DateTime.Now);
        }
    }

   
    /// <summary>
    /// These four flags read the player's tutorial display bits, so they throw if player data has
    /// not been set yet.
    /// </summary>
    public bool isShowFirstTutorial
    {
        get
        {
            return GetPlayerData.playerDBEntity.getTutorialDisplayFlagSingle((int)TutorialDisplayFlags.FIRST_TUTORIAL);
        }
    }

    public bool isShowBattleTutorial
    {
        get
        {
            return GetPlayerData.playerDBEntity.getTutorialDisplayFlagSingle((int)TutorialDisplayFlags.FIRST_BATTLE_TUTORIAL);
        }
    }

    public bool isShowUITutorial
    {
        get
        {
            return GetPlayerData.playerDBEntity.getTutorialDisplayFlagSingle((int)TutorialDisplayFlags.UI_TUTORIAL);
        }
    }

    public bool isShowStory
    {
        get
        {
            return GetPlayerData.playerDBEntity.getTutorialDisplayFlagSingle((int)TutorialDisplayFlags.STORY);
        }
    }

    /// <summary>
    /// Returns the decoration currently chosen for the background or the character, or null when
    /// the chosen id is not in the decoration table.
    /// </summary>
    public DecorationDBEntity getCurrentDecoration(DecorationType dType)
    {
        // The decoration table must exist before it is looked up here.
        m_playerData.tryToConstructDecorationTable();

        int id = 0;
        // Any other decoration type keeps id 0, which resolves only if the table holds an entry
        // with id 0.
        if (dType == DecorationType.Main_BG)
        {
            id = m_playerData.playerDBEntity.decorationBackground;
        }
        else if (dType == DecorationType.Main_Char)
        {
            id = m_playerData.playerDBEntity.decorationCharacter;
        }

        if (m_playerData.decorationTable.ContainsKey(id))
        {
            return m_playerData.decorationTable[id];
        }

        return null;
    }

    /// <summary>
    /// Writes only to PlayerPrefs under "Decoration_" plus the enum name; getCurrentDecoration
    /// reads the ids from the player DB entity instead.
    /// </summary>
    public void setCurrentDecoration(DecorationType dType, int id)
    {
        PlayerPrefs.SetInt("Decoration_" + dType.ToString(), id);
    }

    // will be called after get from server
    public void recomputeAllAfterGetDataFromServer()
    {
        // recompute all points in DB, usually related to time
        m_playerData.recomputeAllAfterGetDataFromServer();
        // The callback is set on the PlayerData instance, so a player data object that replaces it
        // gets the callback only after this method runs again.
        m_playerData.levelUpCallback = onPlayerDataLevelUpCallback;
    }

    /// <summary>
    /// Enables the guide for each unlocked guide entry, persists the client cache at once so the
    /// flags survive a restart, and keeps the level queue for later readers.
    /// </summary>
    private void onPlayerDataLevelUpCallback(Queue<DorvimexTuple<PlayerLevelExpData, PlayerLevelExpData>> levelQueue, Queue<LevelConstraintExcelEntity> unlockQueue, Queue<LevelConstraintExcelEntity> guideQueue)
    {
        foreach (LevelConstraintExcelEntity guide in guideQueue)
        {
            clientPlayerData.setGuideEnable(guide.id, true);
        }
        // Goes through the property, which creates a default cache if none was loaded.
        ClientCacheData.saveData(clientCacheData);
        this.levelQueue = new Queue<DorvimexTuple<PlayerLevelExpData, PlayerLevelExpData>>();
        this.levelQueue = levelQueue;
    }

    private ClientCacheData _clientCacheData = null;
    /// <summary>
    /// Lazily creates a cache with every chat channel, background music and sound switched on when
    /// nothing was loaded; loadClientCacheData replaces it with the stored one.
    /// </summary>
    public ClientCacheData clientCacheData
    {
        get
        {
            if (_clientCacheData == null)
            {
                _clientCacheData = new ClientCacheData();
                _clientCacheData.language = "zh-TW";
                _clientCacheData.isSystemChannel = true;
                _clientCacheData.isWorldChannel = true;
                _clientCacheData.isGuildChannel = true;
                _clientCacheData.isWhisperChannel = true;
                _clientCacheData.isBGMOn = true;
                _clientCacheData.isSoundOn = true;
            }
            return _clientCacheData;
        }
    }

    /// <summary>
    /// Returns the settings entry for the current player key, adding an empty one on first access.
    /// It reads the backing field rather than the property, so the cache must already exist and
    /// player data must be set.
    /// </summary>
    public ClientPlayerData clientPlayerData
    {
        get
        {
            if (!_clientCacheData.clientPlayerTables.ContainsKey(m_playerData.playerDBEntity.playerKey))
            {
                ClientPlayerData cpd = new ClientPlayerData();
                _clientCacheData.clientPlayerTables.Add(m_playerData.playerDBEntity.playerKey, cpd);
            }
            return _clientCacheData.clientPlayerTables[m_playerData.playerDBEntity.playerKey];
        }
    }

	/// <summary>
	/// Replaces the opponent groups and the gatekeeper and rewinds the cursor, so the next
	/// getCurrentArenaOpponent returns the first group.
	/// </summary>
	public void setArenaOpponentList(List<ListOfPlayerArenaData> opponentList, PlayerArenaData gateKeeper)
    {
        string info = "SIZE=" + opponentList.Count + ":";
        foreach (ListOfPlayerArenaData list in opponentList)
        {
            info += list.list.Count + ",";
        }
        arenaOpponentCount = 0;
        _arenaOpponentList = opponentList;
        arenaGateKeeperData = gateKeeper;
    }

    /// <summary>
    /// Returns the group at the cursor, or null once the cursor is past the end or the list is
    /// empty.
    /// </summary>
    public ListOfPlayerArenaData getCurrentArenaOpponent()
    {
        if (arenaOpponentCount < _arenaOpponentList.Count)
        {
            ListOfPlayerArenaData result = _arenaOpponentList[arenaOpponentCount];
            return result;
        }

        return null;
    }

    public void clearArenaOpponent()
    {
        arenaOpponentCount = 0;
        _arenaOpponentList = new List<ListOfPlayerArenaData>();
    }

    /// <summary>
    /// Advances the cursor before reading. With two groups, calls after the first one return group
    /// 1, then null, and the cursor keeps growing on later calls.
    /// </summary>
    public ListOfPlayerArenaData getNextArenaOpponent()
    {
        arenaOpponentCount++;
        ListOfPlayerArenaData result = getCurrentArenaOpponent();
        return result;
    }

    private void Awake()
    {
        m_instance = this;
    }

    /// <summary>
    /// Clears both registration flags and the raid-boss flag and reinitializes chat before
    /// registering the duplicate-player handler.
    /// </summary>
    public void Initialize()
    {
        m_isRegisterCamapginCallback = false;
        m_isRegisterServerCallback = false;

        hasRaidBoss = false;

        chatData.initialize();

        registerServerLoginFunctions();
    }

    private bool fakeDataInitialized = false;

    /// <summary>
    /// Guarded so repeated calls build the local player data only once.
    /// </summary>
    public void fakeDataInitialize()
    {
        if (!fakeDataInitialized)
        {
            m_playerData = new PlayerData();
            m_playerData.init();
            // Marks the data ready without any server data, then imports tutorial data into the
            // new player data.
            m_isDataReady = true;

            // for uni2D, fake a tutorial
            ImportTutorialDataGOP importTutorialDataGOP = new ImportTutorialDataGOP();
            GameOPResultCode result = importTutorialDataGOP.execute(m_playerData);
            // Arena experience is forced to 1 on the locally built player.
            m_playerData.playerDBEntity.arenaExp = 1;
            fakeDataInitialized = true;
        }
    }

    //
    // Cache handling
    //

    public void loadClientCacheData()
    {
        // Replaces any lazily created default cache with the stored one.
        _clientCacheData = ClientCacheData.loadData();
    }

    public void saveClientCacheData()
    {
        ClientCacheData.saveData(_clientCacheData);
    }

    public static void recieveEventFromServerToUI(SendChatMessageEvent serverEvent)
    {
    }

    /// <summary>
    /// Registers the duplicate-player handler with the client wrapper when
    /// m_isRegisterServerCallback is false.
    /// </summary>
    public void registerServerLoginFunctions()
    {
        if (!m_isRegisterServerCallback)
        {
            DorvimexPhotonClientWrapper.Instance.registerCallback<DuplicatePlayerEvent>(HandleDuplicatePlayerEvent, true);
        }
    }

    /// <summary>
    /// Flags the duplicate-login disconnect and stops automatic reconnection, so this client does
    /// not log back in on its own.
    /// </summary>
    void HandleDuplicatePlayerEvent(DuplicatePlayerEvent dEvent)
    {
        isDuplicatedDisconnet = true;
        if (DorvimexPhotonClient.Instance != null)
            DorvimexPhotonClient.Instance.clearAutoConnect();

    }

    void HandleLogInResponseEvents(LogInResponse response)
    {

        // An empty set of data types is passed to the all-data request.
        GetAllDataRequest request = new GetAllDataRequest(new HashSet<PlayerDataType>());
        DorvimexPhotonClient.Instance.SendRequest(request, false);
    }

    void HandleVersionCheckResponseEvents(VersionCheckResponse response)
    {
        if (response.Result == VersionCheckResultCode.MajorIncorrect)
        {

        }
        else if (response.Result == VersionCheckResultCode.MinorIncorrect)
        {

        }
    }


    /// <summary>
    /// Replaces the whole player data with the server copy and recomputes it, which also re-hooks
    /// the level-up callback.
    /// </summary>
    public void HandleGetAllResponseEvents(GetAllDataResponse response)
    {
        m_playerData = response.playerData;
        recomputeAllAfterGetDataFromServer();
    }

    #region Campaign related callback handler

    /// <summary>
    /// Registers six response handlers at once with the client wrapper.
    /// </summary>
    public void registerCampaignCallback()
    {
        if (!m_isRegisterCamapginCallback)
        {
            bool registered = DorvimexPhotonClientWrapper.Instance.registerCallback<VictoryCampaignStageResponse>(HandleVictoryCampaignStageResponseEvents, true);
            DorvimexPhotonClientWrapper.Instance.registerCallback<FinishFarQuestResponse>(HandleVFinishFarQuestResponseEvents, true);
            DorvimexPhotonClientWrapper.Instance.registerCallback<ArenaFinishFightResponse>(HandleArenaFinishFightResponseEvents, true);
            DorvimexPhotonClientWrapper.Instance.registerCallback<RealPVPFinishFightResponse>(HandleRealPVPFinishFightResponseEvents, true);
            DorvimexPhotonClientWrapper.Instance.registerCallback<HyperArenaFinishFightResponse>(HandleHyperArenaFinishFightResponseEvents, true);

            DorvimexPhotonClientWrapper.Instance.registerCallback<SetGuildDungeonCheckPointResponse>(HandleSetGuildDungeonCheckPointResponseEvents, true);
            // The flag takes only the result of the first registration; when that returned false,
            // a later call registers all six again.
            m_isRegisterCamapginCallback = registered;
        }
    }

    void HandleVictoryCampaignStageResponseEvents(VictoryCampaignStageResponse response)
    {
        victoryCampaignResponse = response;
    }

    void HandleSetGuildDungeonCheckPointResponseEvents(SetGuildDungeonCheckPointResponse response)
    {
        setGuildDungeonCheckPointResponse = response;
    }

    void HandleVFinishFarQuestResponseEvents(FinishFarQuestResponse response)
    {
        finishFarQuestResponse = response;
    }

    void HandleArenaFinishFightResponseEvents(ArenaFinishFightResponse response)
    {
        finishArenaResponse = response;
    }

    void HandleRealPVPFinishFightResponseEvents(RealPVPFinishFightResponse response)
    {
        finishRealPVPResponse = response;
    }

    void HandleHyperArenaFinishFightResponseEvents(HyperArenaFinishFightResponse response)
    {
        finishHyperArenaResponse = response;
    }

    /// <summary>
    /// Swaps in the player DB entity returned by the arena fight and refreshes the PvP panel, which
    /// must exist at this point.
    /// </summary>
    public void recieveArenaResponse(ArenaFinishFightResponse response)
    {
        m_playerData.playerDBEntity = response.yourNewData;
        UI_PvPPanel.Instance.refreshSelfData();
    }

    #endregion

    private List<PlayerArenaData> _HyperArenaOpponent = new List<PlayerArenaData>();

    /// <summary>
    /// Builds the dimension values attached to analytics-style reports, bucketing large amounts
    /// through GetRangeString. With no player data it returns an empty dictionary.
    /// </summary>
    public Dictionary<DimensionName, string> GetDimensionDic()
    {
        if (m_playerData == null)
        {
            return new Dictionary<DimensionName, string>();
        }
        Dictionary<DimensionName, string> rtn = new Dictionary<DimensionName, string>();
        rtn.Add(DimensionName.Income, GetRangeString(m_playerData.playerDBEntity.totalPurchaseDiamond));
        rtn.Add(DimensionName.Gem, GetRangeString(m_playerData.getItemQuantity(GameDefinitions.Instance.ITEM_DIAMOND_ID)));
        rtn.Add(DimensionName.Gold, GetRangeString(m_playerData.getItemQuantity(GameDefinitions.Instance.ITEM_GOLD_ID)));
        int totalSoulstone = 0;
        // Sums item ids 4001 through 4006 that the player holds into one Soulstone amount; missing
        // ids add nothing.
        for (int i = 4001; i < 4007; ++i)
        {
            if (m_playerData.itemDictionary.ContainsKey(i))
            {
                totalSoulstone += m_playerData.itemDictionary[i].quantity;
            }
        }
        rtn.Add(DimensionName.Soulstone, GetRangeString(totalSoulstone));
        rtn.Add(DimensionName.AP, GetApRangeString());
        rtn.Add(DimensionName.UserID, m_playerData.playerDBEntity.playerKey.ToString());

        // Whole days since registration on the synchronized clock, rounded down; 2.7 days gives
        // "2".
        rtn.Add(DimensionName.PlayDay, Math.Floor((m_playerData.synchronizedNowTime - m_playerData.playerDBEntity.registerTime).TotalDays).ToString());
        rtn.Add(DimensionName.Level, m_playerData.playerDBEntity.levelData.level.ToString());
        // A guild key is reported only when the player's guild position value is above 1; every
        // other case reports "-1".
        if (m_playerData.guildContainer != null && m_playerData.guildContainer.guildData != null && (int)m_playerData.guildContainer.selfData.guildPosition > 1)
        {
            rtn.Add(DimensionName.GuildID, m_playerData.guildContainer.guildData.guildKey.ToString());
        }
        else
        {
            rtn.Add(DimensionName.GuildID, "-1");
        }
        

        return rtn;
    }

    /// <summary>
    /// Updates one banner flag, loading the stored state first when needed, then saves the whole
    /// dictionary as protobuf bytes encoded in base64 under "XopBannerState".
    /// </summary>
    public void modifyXopState(int xopId, bool hasSeen)
    {
        if (xOpBannerState == null)
        {
            getXopState();
        }
        if (xOpBannerState.ContainsKey(xopId))
        {
            xOpBannerState[xopId] = hasSeen;
        }
        else
        {
            xOpBannerState.Add(xopId, hasSeen);
        }
        MemoryStream ms = new MemoryStream();
        ProtoBuf.Serializer.Serialize<Dictionary<int, bool>>(ms, xOpBannerState);
        string base64String = Convert.ToBase64String(ms.ToArray());


        PlayerPrefs.SetString("XopBannerState", base64String);
    }


    /// <summary>
    /// Loads once per session; a missing key comes back from PlayerPrefs as an empty string and
    /// yields an empty dictionary.
    /// </summary>
    public Dictionary<int, bool> getXopState()
    {
        if (xOpBannerState == null)
        {

            string base64String = PlayerPrefs.GetString("XopBannerState");
            xOpBannerState = new Dictionary<int, bool>();
            if (base64String != null && base64String != string.Empty)
            {
                byte[] data = Convert.FromBase64String(base64String);
                MemoryStream ms = new MemoryStream(data);
                xOpBannerState = ProtoBuf.Serializer.Deserialize<Dictionary<int, bool>>(ms);
            }

        }

        return xOpBannerState;
    }

    /// <summary>
    /// Buckets a count into a power-of-ten range: 0 and 1 map to themselves, and larger values map
    /// to the decade that contains them.
    /// </summary>
    private string GetRangeString(int quantity)
    {
        string rtn = string.Empty;
        if (quantity == 0)
        {
            rtn = "0";
        }
        else if (quantity == 1)
        {
            rtn = "1";
        }
        else
        {
            // For 250, Log10 is about 2.4, its ceiling is 3, so ceil is 1000 and the result is
            // "100~1000"; an exact power such as 100 gives "10~100".
            long ceil = (long)Math.Pow(10, Math.Ceiling(Math.Log10(quantity)));
            rtn = (ceil / 10).ToString() + "~" + ceil.ToString();
        }
        return rtn;
    }

    /// <summary>
    /// Classes current energy against the level's maximum energy into thirds.
    /// </summary>
    private string GetApRangeString()
    {
        // At two thirds or more it reports High, at one third or more Medium, and below that Low.
        if (m_playerData.playerDBEntity.currentEnergy / m_playerData.playerDBEntity.levelData.playerLevelData.maximumEnergy >= 2.0f / 3)
        {
            return "High";
        }
        else if (m_playerData.playerDBEntity.currentEnergy / m_playerData.playerDBEntity.levelData.playerLevelData.maximumEnergy >= 1.0f / 3)
        {
            return "Medium";
        }

        return "Low";
    }

    /// <summary>
    /// Counts each cooldown down by the frame time and clamps it at zero.
    /// </summary>
    void Update()
    {
        if (summitPvPcd > 0.0f)
        {
            summitPvPcd -= Time.deltaTime;
            // Clamping keeps the value at exactly zero, so the > 0 checks in Update and elsewhere
            // read it as ready; 0.5 with a 0.7 frame becomes 0.
            if (summitPvPcd < 0.0f)
            {
                summitPvPcd = 0.0f;
            }
        }

        if (coopInviteBroadcastCd > 0.0f)
        {
            coopInviteBroadcastCd -= Time.deltaTime;
            if (coopInviteBroadcastCd < 0.0f)
            {
                coopInviteBroadcastCd = 0.0f;
            }
        }
    }
}

/// <summary>
/// Keeps one callback per string id and calls them all on update.
/// </summary>
public class Observer
{

    private Dictionary<string, Action> m_Observers = new Dictionary<string, Action>();

    public Observer()
    {

    }

    /// <summary>
    /// Registering an id that already exists replaces its callback.
    /// </summary>
    public void registerObserver(string id, Action callback)
    {
        m_Observers[id] = callback;
    }

    public void removeObserver(string id)
    {
        if (m_Observers.ContainsKey(id))
        {
            m_Observers.Remove(id);
        }
    }

    public void update()
    {
        notifyObservers();
    }

    /// <summary>
    /// Callbacks run in dictionary enumeration order. A callback that registers or removes an
    /// observer during this loop makes the enumeration throw.
    /// </summary>
    void notifyObservers()
    {
        foreach (KeyValuePair<string, Action> entry in m_Observers)
        {
            Action action = entry.Value;
            action();
        }

    }



}

/// <summary>
/// Lazily created shared Observer instance.
/// </summary>
public class WeightedGiftObserver : Observer
{
    private static WeightedGiftObserver m_instance;

    public WeightedGiftObserver()
    {

    }

    public static WeightedGiftObserver Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new WeightedGiftObserver();
            }

            return m_instance;
        }
    }
}

/// <summary>
/// Process-wide static store of named objects. The Get methods remove the entry by default, so a
/// value set once is read once.
/// </summary>
public class DataPass
{
    private DataPass()
    {

    }

    private static Dictionary<string, object> m_parameters = new Dictionary<string, object>();

    /// <summary>
    /// Reads and removes; use the overload with deleteOnGet false to peek.
    /// </summary>
    public static bool GetParameter(string str, out object obj)
    {
        bool result = GetParameter(str, out obj, true);
        return result;
    }

    public static bool GetParameter<T>(string str, out T obj)
    {
        bool result = GetParameter<T>(str, out obj, true);
        return result;
    }

    public static bool GetParameter(string str, out object obj, bool deleteOnGet)
    {
        bool result = m_parameters.TryGetValue(str, out obj);
        if (result)
        {
            if (deleteOnGet)
            {
                m_parameters.Remove(str);
            }
        }
        return result;
    }

    /// <summary>
    /// The entry is removed before the cast, so asking for the wrong type throws
    /// InvalidCastException and the value is already gone.
    /// </summary>
    public static bool GetParameter<T>(string str, out T obj, bool deleteOnGet)
    {
        obj = default(T);
        object dummy = null;
        bool result = m_parameters.TryGetValue(str, out dummy);
        if (result)
        {
            if (deleteOnGet)
            {
                m_parameters.Remove(str);
            }
        }
        if (result)
        {
            obj = (T)dummy;
        }
        return result;
    }

    public static bool ClearParameter(string str)
    {
        if (m_parameters.ContainsKey(str))
        {
            m_parameters.Remove(str);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true only when the key was new. An existing key returns false, and its value is
    /// still overwritten unless replace is false.
    /// </summary>
    public static bool SetParameter(string str, object obj, bool replace = true)
    {
        if (m_parameters.ContainsKey(str))
        {
            if (replace)
            {
                m_parameters[str] = obj;
            }
            return false;
        }
        else
        {
            m_parameters[str] = obj;
        }
        return true;
    }

    /// <summary>
    /// Same rules as the object overload; value types are boxed when stored.
    /// </summary>
    public static bool SetParameter<T>(string str, T obj, bool replace = true)
    {
        if (m_parameters.ContainsKey(str))
        {
            if (replace)
            {
                m_parameters[str] = obj;
            }
            return false;
        }
        else
        {
            m_parameters[str] = obj;
        }
        return true;
    }

    public static bool HasParameter(string str)
    {
        return m_parameters.ContainsKey(str);
    }

}

/// <summary>
/// Path templates whose {0} is filled by string.Format with an asset name.
/// </summary>
public class DirectLoadPath
{
    public DirectLoadPath()
    {
    }

    public static readonly string HeroIcon = "Assets/Media/UI/DIRECTLOAD/HeroIcon/{0}";

    public static readonly string HeroAttributeType = "Assets/Media/UI/DIRECTLOAD/HeroAttributeType/{0}";

    public static readonly string HeroFrame = "Assets/Media/UI/DIRECTLOAD/HeroFrame/{0}";

    public static readonly string HeroSkill = "Assets/Media/UI/DIRECTLOAD/HeroSkill/{0}";

    public static readonly string Item = "Assets/Media/UI/DIRECTLOAD/Item/{0}";

    public static readonly string BigPicture = "Assets/Media/UI/DIRECTLOAD/BigPicture/{0}";

    public static readonly string Sigil = "Assets/Media/UI/DIRECTLOAD/Sigil/{0}";

    public static readonly string Equipment = "Assets/Media/UI/DIRECTLOAD/Equipment/{0}";

    public static readonly string StagePicture = "Assets/Media/UI/DIRECTLOAD/StagePicture/{0}";

    public static readonly string ChapterSnapShot = "Assets/Media/UI/DIRECTLOAD/ChapterSnapShot/{0}";

    public static readonly string PlayerIcon = "Assets/Media/UI/DIRECTLOAD/PlayerIcon/{0}";

    public static readonly string MonsterPicture = "Assets/Media/UI/DIRECTLOAD/MonsterPicture/{0}";

    public static readonly string ImageMaterial = "Assets/Media/UI/DIRECTLOAD/Material/{0}";

    public static readonly string OtherPicture = "Assets/Media/UI/DIRECTLOAD/OtherPicture/{0}";

    public static readonly string StoryPicture = "Assets/Media/UI/DIRECTLOAD/StoryPicture/{0}";

    public static readonly string GuildBuilding = "Assets/Media/UI/DIRECTLOAD/GuildBuilding/{0}";

    public static readonly string DecorationPic = "Assets/Media/UI/DIRECTLOAD/Decoration/{0}";

    public static readonly string EmoteStampPic = "Assets/Media/UI/DIRECTLOAD/stamp/{0}";

    public static readonly string ChapterBG = "Assets/Media/UI/DontPackTexture/StageBackground/{0}";

    public static readonly string CharacterModel = "Assets/Media/Ingame/Character/UI/{0}";

    /// <summary>
    /// Points at the same folder as HeroIcon.
    /// </summary>
    public static readonly string HeroAwakenEquip = "Assets/Media/UI/DIRECTLOAD/HeroIcon/{0}";

}

/// <summary>
/// Mesh effect that colors a UI graphic from bottomColor at its lowest vertex to topColor at its
/// highest.
/// </summary>
[AddComponentMenu("UI/Effects/Vertical Gradient")]
public class Gradient : BaseMeshEffect
{
    public Color topColor = Color.white;
    public Color bottomColor = Color.black;
    public bool UseGraphicAlpha = true;
    
    /// <summary>
    /// First finds the vertical extent of the mesh, then sets each vertex color by its height
    /// within that extent.
    /// </summary>
    public override void ModifyMesh(VertexHelper helper)
    {
        // Skips inactive effects and empty meshes, because the scan below reads vertex 0.
        if (!IsActive() || helper.currentVertCount == 0)
            return;

        List<UIVertex> vertices = new List<UIVertex>();
        helper.GetUIVertexStream(vertices);

        // Both bounds start at the first vertex and widen as the later vertices are scanned.
        var bottomY = vertices[0].position.y;
        var topY = vertices[0].position.y;

        for (int i = 1; i < vertices.Count; i++)
        {
            var y = vertices[i].position.y;
            if (y > topY)
            {
                topY = y;
            }
            else if (y < bottomY)
            {
                bottomY = y;
            }
        }

        var height = topY - bottomY;

        UIVertex v = new UIVertex();
        for (int i = 0; i < helper.currentVertCount; ++i)
        {
            helper.PopulateUIVertex(ref v, i);
            // With bottomY 0 and height 100, a vertex at y 25 gets a color 25 percent of the way
            // from bottomColor to topColor; both Colors are converted to Color32 first.
            v.color = Color32.Lerp(bottomColor, topColor, (v.position.y - bottomY) / height);
            helper.SetUIVertex(v, i);
        }
    }

    /// <summary>
    /// Scales each channel by 255 and rounds it, so 0.2 becomes 51.
    /// </summary>
    Color32 ColorToColor32(Color color)
    {
        Color32 color32 = new Color32((byte)Mathf.RoundToInt(color.r * 255f),
                                      (byte)Mathf.RoundToInt(color.g * 255f),
                                      (byte)Mathf.RoundToInt(color.b * 255f),
                                      (byte)Mathf.RoundToInt(color.a * 255f));
        return color32;
    }
}
