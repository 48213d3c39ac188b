/*
 * Drives the startup patch sequence as a state machine: init moves it from NotActive to Start, and
 * Update reads patcherState each frame and launches the step for the current state, which later
 * calls stateChange to hand off to the next step. The steps run in this order: local version and
 * cached bundle versions, announcement, game version check, bundle version list, the CSVData
 * bundle with its tables and localization, the server list with live server statuses, the download
 * of Start-time bundles, and finally saving the new version list. Every stateChange restarts a
 * 30-second stuck timer and notifies the registered callback, and error states raise the error UI.
 * Every launched step changes state before its first yield, so Update does not start it a second
 * time on the next frame.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.PhotonClient;
using Dorvimex.SevenSouls.Utilities.Localization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Support asset bundle patcher new.
/// </summary>
public class DorvimexAssetBundlePatcher_New : MonoBehaviour
{
    /// <summary>
    /// Announcement file name, combined with Config.DataServerAddress in AnnouncementLoading.
    /// </summary>
    private const string ANNOUNCEMENT_NAME = "_Announcement.txt";
    /// <summary>
    /// Path prefix passed to both initialExcelManagers calls in ExcelDataLoading.
    /// </summary>
    private const string CSV_FILE_PATH = "Assets/GameData/CSVData/";
    /// <summary>
    /// Bundle version list kept under Application.persistentDataPath: read in LocalDataLoading,
    /// overwritten in goingToDone and removed by deleteAssetBundleFile.
    /// </summary>
    private const string CLIENT_ASSET_BUNDLE_FILE_NAME = "AssetBundleVersion.dat";
    public const string OFFLINE_ASSET_BUNDLE_FILE_NAME = "OfflineAssetBundleVersion.dat";

    public const float MAX_ALLOW_STUCK_TIME = 30f; //個步驟多久沒反應就當作失敗

    /// <summary>
    /// Read from a Resources text file in LocalDataLoading, or -1 when that file is missing or not
    /// an integer.
    /// </summary>
    public int localClientVersion = 0;
    /// <summary>
    /// Server game version; GameVersionDataLoading compares only its hundreds with those of
    /// localClientVersion.
    /// </summary>
    public int wwwClientVersion = 0;

    /// <summary>
    /// Progress counters: StartAssetBundleLoading sets the total to the queue length and zeroes the
    /// done count, and each bundle loaded by PrepareAssets adds one to the done count.
    /// </summary>
    public int assetBundleTotalCount = 0;
    public int assetBundleDoneCount = 0;

    /// <summary>
    /// Server id to status, filled from the server list file and then updated from live status
    /// replies.
    /// </summary>
    public Dictionary<int, ServerStatus> serverList = new Dictionary<int, ServerStatus>();
    public string announcement = string.Empty;


    /// <summary>
    /// Versions saved by the last finished patch; they are empty when no saved file could be read,
    /// so every Start-time bundle counts as new.
    /// </summary>
    public TotalAssetBundleVersion oldBundleVersion = new TotalAssetBundleVersion();
    /// <summary>
    /// Versions downloaded from the data server; goingToDone saves them as the next run's old
    /// versions.
    /// </summary>
    public TotalAssetBundleVersion newBundleVersion = new TotalAssetBundleVersion();
    /// <summary>
    /// Bundles to download in this run, rebuilt in StartAssetBundleLoading.
    /// </summary>
    public Queue<SingleBundleVersion> ABPatchQueue = new Queue<SingleBundleVersion>();

    /// <summary>
    /// Set before each status request and cleared by OnGetServerStatusResponse; ServerListLoading
    /// polls it.
    /// </summary>
    private bool isWaitingForGetServerStatusResponse = false;


    ///當失敗/嘗試戳不通的時候 要用到這個遞減計時器
    private float stuckingTime = MAX_ALLOW_STUCK_TIME;


    /// <summary>
    /// States ordered below NotActive are treated as errors by stateChange, and Update runs nothing
    /// for them.
    /// </summary>
    public AssetBundlePatcherState_New patcherState = AssetBundlePatcherState_New.NotActive;

    /// <summary>
    /// A single slot: each call to setOnStateChangeCallback replaces the previous callback.
    /// </summary>
    private Action<AssetBundlePatcherState_New> onStateChange;
    /// <summary>
    /// Sets the on state change callback.
    /// </summary>
    /// <param name="action">Action.</param>
    public void setOnStateChangeCallback(Action<AssetBundlePatcherState_New> action)
    {
        onStateChange = action;
    }

    /// <summary>
    /// Holds the most recently awakened patcher.
    /// </summary>
    private static DorvimexAssetBundlePatcher_New _instance = null;
    public static DorvimexAssetBundlePatcher_New Instance
    {
        get { return _instance; }
    }

    public void Awake()
    {
        // A later Awake on another patcher overwrites this reference.
        _instance = this;
        // The loading screen is told about every state change from here on.
        setOnStateChangeCallback(SceneLoadingSystem.setFirstLoadingData);

    }

    public void Start()
    {

    }

    /// <summary>
    /// Sets the state.
    /// </summary>
    /// <param name="newState">New state.</param>
    public void stateChange(AssetBundlePatcherState_New newState)
    {
        // Every transition gives the new step a fresh 30 seconds before Update raises
        // ERROR_OutOfTime.
        stuckingTime = MAX_ALLOW_STUCK_TIME;

        patcherState = newState;


        if (onStateChange != null)
        {
            // The callback runs before the error UI flags below are set.
            onStateChange(patcherState);
        }

        // Version failures show the version error; any other error state shows the initial error.
        if (newState == AssetBundlePatcherState_New.ERROR_GameVersionData || newState == AssetBundlePatcherState_New.ERROR_GameVersionMajor)
        {
            if (SUI_Manager_New.Instance != null)
            {
                SUI_Manager_New.Instance.state = SUI_Manager_State.ERROR_Appear;
                SUI_Manager_New.Instance.errorType = SUI_ErrorType.Version;
            }
        }
        else if (newState < AssetBundlePatcherState_New.NotActive)
        {
            // Reached for any remaining state ordered below NotActive.
            if (SUI_Manager_New.Instance != null)
            {
                SUI_Manager_New.Instance.state = SUI_Manager_State.ERROR_Appear;
                SUI_Manager_New.Instance.errorType = SUI_ErrorType.Initial;
            }
        }


    }

    /// <summary>
    /// Reset this instance.
    /// </summary>
    public void reset()
    {
        // Clears progress and both version lists so the next init begins from nothing.
        assetBundleDoneCount = 0;
        ABPatchQueue.Clear();

        this.oldBundleVersion = new TotalAssetBundleVersion();
        this.newBundleVersion = new TotalAssetBundleVersion();

        // Keys are copied first because unloading while enumerating AssetBundles could change that
        // collection mid-loop.
        List<string> reset_bundleKeys = new List<string>();
        foreach (KeyValuePair<string, AssetBundle> oldBundleKey in DorvimexAssetBundleReader.AssetBundles)
        {
            reset_bundleKeys.Add(oldBundleKey.Key);
        }

        var heroExcelEntity = default(HeroExcelEntity);
        // Reads the hero entry used by the current loading scene; it stays null when no such
        // parameter is stored.
        DataPass.GetParameter<HeroExcelEntity>("SceneLoadingCurrent", out heroExcelEntity, false);

        foreach (string oldBundleKey in reset_bundleKeys)
        {
            // When no hero entry is found, no bundle is unloaded.
            if (heroExcelEntity != null)
            {
                // Keeps the loading scene's own bundle, for example a sceneLoadingBundleName of
                // "Intro" keeps "Intro.unity3d".
                if (oldBundleKey != heroExcelEntity.sceneLoadingBundleName + ".unity3d")
                {
                    DorvimexAssetBundleReader.UnloadAssetBundle(oldBundleKey);
                }
            }
        }

        // Only from NotActive can init start the patcher again.
        stateChange(AssetBundlePatcherState_New.NotActive);
    }

    public void init()
    {
        // Ignored while a run is in progress or after it has finished, until reset returns the
        // state to NotActive.
        if(patcherState == AssetBundlePatcherState_New.NotActive)
        {
            stateChange(AssetBundlePatcherState_New.Start);
        }
    }


    private void Update()
    {
        // The timer counts down on every frame while a step is running. goingToDone sets it to
        // float.MaxValue so that a finished patch never times out.
        if (patcherState > AssetBundlePatcherState_New.NotActive && patcherState != AssetBundlePatcherState_New.Done)
        {
            // Error states and NotActive are excluded by the condition, so the timer only runs
            // during active steps.
            stuckingTime -= Time.deltaTime;
            if (stuckingTime < 0f)
            {
                stateChange(AssetBundlePatcherState_New.ERROR_OutOfTime);
            }
        }

        // Nothing runs until init has been called.
        if (patcherState == AssetBundlePatcherState_New.NotActive)
        {
            return;
        }


        if (patcherState == AssetBundlePatcherState_New.Start)
        {
            if (GoogleAnalyticsV4.instance != null)
            {
                GoogleAnalyticsV4.instance.LogScreen((SceneName.StartingSceneNew).ToString() + "_LocalDataLoading");
            }

            // LocalDataLoading changes state before its first yield, so this branch fires once.
            StartCoroutine(LocalDataLoading());
        }
        else if (patcherState == AssetBundlePatcherState_New.LocalDataLoaded)
        {
            if (GoogleAnalyticsV4.instance != null)
            {
                GoogleAnalyticsV4.instance.LogScreen((SceneName.StartingSceneNew).ToString() + "_AnnouncementLoading");
            }

            StartCoroutine(AnnouncementLoading());
        }
        else if (patcherState == AssetBundlePatcherState_New.ServerListLoaded)
        {
            if (GoogleAnalyticsV4.instance != null)
            {
                GoogleAnalyticsV4.instance.LogScreen((SceneName.StartingSceneNew).ToString() + "_StartAssetBundleLoading");
            }

            // Although listed here, this state is reached only after the Excel tables are parsed,
            // because the server list step looks up ServerDataExcelEntity rows.
            StartAssetBundleLoading();
        }
        else if (patcherState == AssetBundlePatcherState_New.AnnouncementLoaded)
        {
            if (GoogleAnalyticsV4.instance != null)
            {
                GoogleAnalyticsV4.instance.LogScreen((SceneName.StartingSceneNew).ToString() + "_GameVersionDataLoading");
            }

            StartCoroutine(GameVersionDataLoading());
        }
        else if (patcherState == AssetBundlePatcherState_New.GameVersionDataLoaded)
        {
            if (GoogleAnalyticsV4.instance != null)
            {
                GoogleAnalyticsV4.instance.LogScreen((SceneName.StartingSceneNew).ToString() + "_ABVersionDataLoading");
            }

            StartCoroutine(ABVersionDataLoading());
        }
        else if (patcherState == AssetBundlePatcherState_New.ABVersionDataLoaded)
        {
            if (GoogleAnalyticsV4.instance != null)
            {
                GoogleAnalyticsV4.instance.LogScreen((SceneName.StartingSceneNew).ToString() + "_loadExcelABBundle");
            }

            // loadExcelABBundle switches to ExcelDataLoading at once, so this branch runs once.
            loadExcelABBundle();
        }
        else if (patcherState == AssetBundlePatcherState_New.ExcelDataLoading)
        {
            // Just Do Nothing.
        }
        else if (patcherState == AssetBundlePatcherState_New.ExcelDataLoaded)
        {
            if (GoogleAnalyticsV4.instance != null)
            {
                GoogleAnalyticsV4.instance.LogScreen((SceneName.StartingSceneNew).ToString() + "_ExcelDataLoading");
            }

            // Parsing happens after the CSVData bundle has loaded, because the tables and
            // localization file are read from that bundle.
            StartCoroutine(ExcelDataLoading());
        }
        else if (patcherState == AssetBundlePatcherState_New.ExcelDataParsing)
        {
            // Just Do Nothing.
        }
        else if (patcherState == AssetBundlePatcherState_New.AssetBundleStartLoading)
        {
            if (GoogleAnalyticsV4.instance != null)
            {
                GoogleAnalyticsV4.instance.LogScreen((SceneName.StartingSceneNew).ToString() + "_ServerListLoading");
            }

            // Despite the state name, this starts the server list step; bundle downloads begin
            // only after ServerListLoaded.
            StartCoroutine(ServerListLoading());
        }
        else if (patcherState == AssetBundlePatcherState_New.AssetBundleLoading)
        {
            // Completion is decided here, not in PrepareAssets: with 3 queued bundles the state
            // moves on when the third success callback raises the done count to 3, and an empty
            // queue passes at once with 0 >= 0.
            if (assetBundleDoneCount >= ABPatchQueue.Count)
            {
                stateChange(AssetBundlePatcherState_New.AssetBundleLoaded);
            }
        }
        else if (patcherState == AssetBundlePatcherState_New.AssetBundleLoadingDoneOne)
        {
            // Just Do Nothing.
        }
        else if (patcherState == AssetBundlePatcherState_New.AssetBundleLoaded)
        {
            // Runs once, because goingToDone switches to Done first.
            goingToDone();
        }
        else if (patcherState == AssetBundlePatcherState_New.Done)
        {
        }
    }
    IEnumerator LocalDataLoading()
    {

        // The client cache must be loaded here, because the server list step reads and sets its
        // serverId and the Excel step reads its language.
        DataManager.Instance.loadClientCacheData();

        // Load The Version File in the program.
        TextAsset clientGameVersionFile = Resources.Load<TextAsset>("Param/" +
            Config.DataServerPlatformText + "/" +
            Config.GameVersionFileNameWithoutTxt);


        try
        {
            // Any parse failure, including a missing resource that leaves the asset null, falls to
            // -1.
            localClientVersion = Int32.Parse(clientGameVersionFile.text);
        }
        catch (Exception)
        {
            // Not Found This File.
            localClientVersion = -1;
        }


        if (SUI_Manager_New.Instance.localVersionText != null)
        {
            SUI_Manager_New.Instance.localVersionText.text = Application.version.ToString() + " (" + Instance.localClientVersion + ")";
        }

        oldBundleVersion = new TotalAssetBundleVersion();


        try
        {
            // A missing or unreadable saved version file leaves an empty version list, so the
            // bundle comparison treats each Start-time bundle as new.
            using (Stream streamAB = new FileStream(Application.persistentDataPath + "/" + CLIENT_ASSET_BUNDLE_FILE_NAME, FileMode.Open))
            {
                oldBundleVersion = TotalAssetBundleVersion.loadStringFile(streamAB);
            }
        }
        catch (Exception)
        {
            oldBundleVersion = new TotalAssetBundleVersion();
        }

        stateChange(AssetBundlePatcherState_New.LocalDataLoaded);

        // The state has already changed, so this yield only ends the coroutine.
        yield return new WaitForEndOfFrame();
    }



    IEnumerator ServerListLoading()
    {

        stateChange(AssetBundlePatcherState_New.ServerListLoading);

        // Stays false on any failure, so ServerListLoaded is only reached after a successful
        // download.
        bool isSuccessGetServerList = false;

        string serverListPath = Path.Combine(Config.DataServerAddress, "_ServerList.txt");
        WWW serverListWWW = new WWW(serverListPath);
        yield return serverListWWW;

        if (serverListWWW.error == null)
        {
            try
            {
                string info = serverListWWW.text;

                StringReader reader = new StringReader(info);
                while (true)
                {
                    string lineInfo = reader.ReadLine();
                    // Reading stops at the first empty line, so entries after a blank line are
                    // ignored.
                    if (lineInfo == null || lineInfo == string.Empty) break;
                    string[] strs = lineInfo.Split(',');

                    if (strs.Length > 0)
                    {
                        try
                        {
                            // A line such as "3,Light" gives server 3 with status Light; a line
                            // with no comma throws on strs[1] and is skipped by the inner catch.
                            int serverId = Convert.ToInt32(strs[0]);
                            ServerStatus status = (ServerStatus)Enum.Parse(typeof(ServerStatus), strs[1]);
                            // A repeated id keeps the status from its last line.
                            if (serverList.ContainsKey(serverId))
                            {
                                //嘛...正常不可能出現重複的...
                                serverList.Remove(serverId);
                            }
                            serverList.Add(serverId, status);

                            // With no cached server, the first listed server above Offline becomes
                            // the default, as long as its id is positive.
                            if (DataManager.Instance.clientCacheData.serverId <= 0 && status > ServerStatus.Offline)
                            {
                                DataManager.Instance.clientCacheData.serverId = serverId;
                            }
                        }
                        catch (Exception)
                        {

                            //不確定會出現什麼鬼東西...
                        }
                    }
                }

                isSuccessGetServerList = true;

            }
            catch (Exception)
            {
                stateChange(AssetBundlePatcherState_New.ERROR_ServerList);
            }
        }
        else
        {
            stateChange(AssetBundlePatcherState_New.ERROR_ServerList);
        }

        if (isSuccessGetServerList == true)
        {
            List<string> checkedServerAddress = new List<string>();
            // A copy is enumerated because OnGetServerStatusResponse changes serverList while this
            // loop waits.
            Dictionary<int, ServerStatus> oldServerList = new Dictionary<int, ServerStatus>(this.serverList);
            foreach (var keyValuePair in oldServerList)
            {
                if (keyValuePair.Value > ServerStatus.Offline)
                {
                    ServerDataExcelEntity targetServer = DataWithIDManager<ServerDataExcelEntity, int>.Instance.GetDataByID(keyValuePair.Key);

                    // One status request is sent per distinct serverAddress, even though the
                    // connection itself uses serverIP.
                    if (!checkedServerAddress.Contains(targetServer.serverAddress))
                    {
                        isWaitingForGetServerStatusResponse = true;

                        // Each request builds a fresh Photon client aimed at the target server's
                        // IP.
                        DorvimexPhotonClient.Instance = null;
                        DorvimexPhotonClient.GetPhotonClient(Config.DeviceType);
                        DorvimexPhotonClient.Instance.shouldAutoVersionCheck = false;
                        DorvimexPhotonClient.Instance.ServerAddress = targetServer.serverIP;
                        DorvimexPhotonClient.Instance.Initialize();

                        // Clears callbacks left registered on the wrapper before the new request.
                        DorvimexPhotonClientWrapper.Instance.unregisterAllCallback();

                        GetServerStatus_ClientRequest cr = new GetServerStatus_ClientRequest(OnGetServerStatusResponse);
                        cr.DoGOP_SendRequest();
                        // Polls every 0.1 seconds with no limit of its own; the 30-second stuck
                        // timer, which is not reset during these waits, covers the whole set of
                        // requests.
                        while (isWaitingForGetServerStatusResponse)
                        {
                            yield return new WaitForSeconds(0.1f);
                        }

                        checkedServerAddress.Add(targetServer.serverAddress);
                    }

                }
            }

            // The stored machine code is used if present, otherwise the device's unique
            // identifier.
            string oldMachineCode = PlayerPrefs.GetString("machineCode", string.Empty);
            if (oldMachineCode == string.Empty)
            {
                oldMachineCode = SystemInfo.deviceUniqueIdentifier;
            }
            if (GameDefinitions.Instance.GM_MACHINE_CODE_LIST.Contains(oldMachineCode))
            {
                // Listed machines see every server as Light, replacing the file and live statuses.
                OpenAllServer();
            }

            stateChange(AssetBundlePatcherState_New.ServerListLoaded);
        }
    }

    private void OnGetServerStatusResponse(GetServerStatusResponse response)
    {
        // Entries in the reply overwrite or extend the list; servers missing from the reply keep
        // their current status.
        foreach (var keyValuePair in response.serverStatus)
        {
            if (serverList.ContainsKey(keyValuePair.Key))
            {
                serverList[keyValuePair.Key] = keyValuePair.Value;
            }
            else
            {
                serverList.Add(keyValuePair.Key, keyValuePair.Value);
            }
        }

        // Releases the waiting loop in ServerListLoading.
        isWaitingForGetServerStatusResponse = false;
    }

    IEnumerator AnnouncementLoading()
    {

        stateChange(AssetBundlePatcherState_New.AnnouncementLoading);
        string annoPath = Path.Combine(Config.DataServerAddress, ANNOUNCEMENT_NAME);
        WWW annoWWW = new WWW(annoPath);
        yield return annoWWW;

        if (annoWWW.error == null)
        {
            // A successful request with a null body still counts as an announcement error.
            if (annoWWW.text != null)
            {
                announcement = annoWWW.text;
                stateChange(AssetBundlePatcherState_New.AnnouncementLoaded);
            }
            else
            {
                stateChange(AssetBundlePatcherState_New.ERROR_Announcement);
            }

        }
        else
        {
            stateChange(AssetBundlePatcherState_New.ERROR_Announcement);
        }
    }

    IEnumerator GameVersionDataLoading()
    {
        stateChange(AssetBundlePatcherState_New.GameVersionDataLoading);

        // Get File From Server.
        string gameVersionPath = Path.Combine(Config.DataServerAddress, Config.GameVersionFileName);
        WWW gameVersionWWW = new WWW(gameVersionPath);
        yield return gameVersionWWW;

        if (gameVersionWWW.error == null)
        {
            // Check Client Version Is New or Not.
            try
            {
                wwwClientVersion = Int32.Parse(gameVersionWWW.text);

                if (SUI_Manager_New.Instance.currentVersionText != null)
                {
                    SUI_Manager_New.Instance.currentVersionText.text = "(" + Instance.localClientVersion + ")";
                }

                // Integer division keeps the hundreds: local 1203 with server 1250 gives 12 and 12
                // and passes, server 1301 gives 13 and fails, and a missing local file (-1) gives
                // 0.
                int wwwMajorVersion = wwwClientVersion / 100;
                int oldMajorVersion = localClientVersion / 100;
                if (oldMajorVersion >= wwwMajorVersion)
                {
                    stateChange(AssetBundlePatcherState_New.GameVersionDataLoaded);
                }
                else
                {
                    stateChange(AssetBundlePatcherState_New.ERROR_GameVersionData);
                }

            }
            catch (Exception)
            {
                stateChange(AssetBundlePatcherState_New.ERROR_GameVersionData);
            }
        }
        else
        {
            stateChange(AssetBundlePatcherState_New.ERROR_GameVersionData);
        }
    }

    IEnumerator ABVersionDataLoading()
    {
        stateChange(AssetBundlePatcherState_New.ABVersionDataLoading);

        // The downloaded list becomes newBundleVersion and is later compared against
        // oldBundleVersion.
        string newABVersion = Path.Combine(Config.DataServerAddress, Config.AssetBundleVersonFileName);

        WWW newABWWW = new WWW(newABVersion);
        yield return newABWWW;

        if (newABWWW.error == null)
        {
            try
            {
                Stream newABStream = new MemoryStream(newABWWW.bytes);
                newBundleVersion = TotalAssetBundleVersion.loadStringFile(newABStream);

                if (SUI_Manager_New.Instance != null && SUI_Manager_New.Instance.excelVersionText != null)
                {
                    // The version label shows the total version of the downloaded list.
                    SUI_Manager_New.Instance.excelVersionText.text = newBundleVersion.totalVersion.ToString();
                }

                newABStream.Close();

                stateChange(AssetBundlePatcherState_New.ABVersionDataLoaded);
            }
            catch (Exception)
            {
                stateChange(AssetBundlePatcherState_New.ERROR_ABVersion);
            }

        }
        else
        {
            stateChange(AssetBundlePatcherState_New.ERROR_ABVersion);
        }
    }

    private void loadExcelABBundle()
    {
        SingleBundleVersion singlePatch = new SingleBundleVersion();
        singlePatch.bundleName = "CSVData.unity3d";
        // Version 1 is used when the server list has no CSVData entry.
        singlePatch.version = 1;

        if (newBundleVersion.bundleVersions.ContainsKey(singlePatch.bundleName))
        {
            singlePatch.version = newBundleVersion.bundleVersions[singlePatch.bundleName].version;
        }

        stateChange(AssetBundlePatcherState_New.ExcelDataLoading);

        StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleFromWWW(singlePatch.bundleName,
            singlePatch.version,
            0,
            true,
            (string bundleName) =>
            {
                // The bundle stays loaded after this, because ExcelDataLoading reads the language
                // file from it.
                stateChange(AssetBundlePatcherState_New.ExcelDataLoaded);
            },
            () =>
            {
                stateChange(AssetBundlePatcherState_New.ERROR_AssetBundle);
            }));
    }

    /// <summary>
    /// Excels the data loading and 4 states have function (ExcelDataLoading->ExcelDataLoaded->ExcelDataParsing->AssetBundleStartLoading)
    /// </summary>
    /// <returns>The data loading and 4 states have function (ExcelDataLoading->ExcelDataLoaded->ExcelDataParsing->AssetBundleStartLoading).</returns>
    IEnumerator ExcelDataLoading()
    {
        // The state changes before the first yield so Update does not start a second parse.
        stateChange(AssetBundlePatcherState_New.ExcelDataParsing);

        // The int-keyed tables load completely before the string-keyed ones.
        yield return StartCoroutine(UnityExcelManagerLoader.Instance.initialExcelManagers<int>(CSV_FILE_PATH));
        yield return StartCoroutine(UnityExcelManagerLoader.Instance.initialExcelManagers<string>(CSV_FILE_PATH));

        LocalizationConverter.Clear();
        string lang_fileName = LanguageExcelManager.Instance.getLangFileName(DataManager.Instance.clientCacheData.language);
        // Loads "localization_" plus the language file name from the CSVData bundle, which must
        // still be loaded at this point.
        TextAsset languageFile = DorvimexAssetBundleReader.LoadAsset<TextAsset>("localization_" + lang_fileName, "Assets/GameData/CSVData/{0}.bytes", "CSVData.unity3d");

        LocalizationConverter.abosrbOneLang(lang_fileName, new MemoryStream(languageFile.bytes));

        // Localizer is rebuilt only after the converter holds the new language.
        Localizer.LanguageName = DataManager.Instance.clientCacheData.language;
        Localizer.Clear();
        Localizer.Initialize();

        // Leads on to the server list step, which needs the server table loaded above.
        stateChange(AssetBundlePatcherState_New.AssetBundleStartLoading);
    }

    private void OpenAllServer()
    {
        // Statuses from the file and the live replies are dropped; each server in the table is
        // added as Light.
        serverList.Clear();

        foreach (ServerDataExcelEntity serverEntity in DataWithIDManager<ServerDataExcelEntity, int>.Instance.GetList)
        {
            serverList.Add(serverEntity.serverId, ServerStatus.Light);
        }
    }

    private void StartAssetBundleLoading()
    {
        // The CSVData bundle is no longer needed once the tables and localization are loaded.
        DorvimexAssetBundleReader.UnloadAssetBundle("CSVData.unity3d");

        ABPatchQueue = new Queue<SingleBundleVersion>();

        foreach (SingleBundleVersion ABVersion in newBundleVersion.bundleVersions.Values)
        {
            string newBundleName = ABVersion.bundleName;
            if (newBundleName.EndsWith(".unity3d"))
            {
                // Strips the 8-character ".unity3d" suffix, so "Heroes.unity3d" is looked up as
                // "Heroes" in the bundle table.
                newBundleName = newBundleName.Remove(newBundleName.Length - 8);
            }
            var newAssetBundleInfo = DataWithIDManager<AssetBundleExcelEntity, string>.Instance.GetDataByID(newBundleName);

            if (newAssetBundleInfo != null)
            {
                // Known bundles are queued only when their table entry says they load at Start;
                // other load times are not queued.
                if (newAssetBundleInfo.loadABTime == LoadABTimeType.Start)
                {
                    // CSVData was already loaded and unloaded earlier in this run.
                    if (ABVersion.bundleName == "CSVData.unity3d")
                    {
                        continue;
                    }

                    if (oldBundleVersion.bundleVersions.ContainsKey(ABVersion.bundleName))
                    {
                        // For example, version 5 on the server against 4 saved is queued, while 4
                        // against 4 is not.
                        if (ABVersion.version > oldBundleVersion.bundleVersions[ABVersion.bundleName].version)
                        {
                            ABPatchQueue.Enqueue(ABVersion);
                        }
                    }
                    else
                    {
                        ABPatchQueue.Enqueue(ABVersion);
                    }
                }
            }
            else
            {
                // Bundles missing from the bundle table are always queued.
                ABPatchQueue.Enqueue(ABVersion);
            }



        }

        // The done count is reset here, so progress always refers to this queue.
        assetBundleTotalCount = ABPatchQueue.Count;
        assetBundleDoneCount = 0;

        // Only the first entry per bundle name is kept for loading.
        Dictionary<string, UnityAssetBundleInformation> requiredAssetBundles =
            new Dictionary<string, UnityAssetBundleInformation>();
        foreach (SingleBundleVersion item in ABPatchQueue)
        {
            UnityAssetBundleInformation assetBundleInfo = new UnityAssetBundleInformation();
            assetBundleInfo.Version = item.version;
            assetBundleInfo.CRC = item.crcCode;

            if (!requiredAssetBundles.ContainsKey(item.bundleName))
            {
                requiredAssetBundles.Add(item.bundleName, assetBundleInfo);
            }
        }

        // AssetBundleLoading is set before the coroutine so Update can start checking the done
        // count.
        stateChange(AssetBundlePatcherState_New.AssetBundleLoading);
        StartCoroutine(PrepareAssets(requiredAssetBundles));
    }

    /// <summary>
    /// Loads the bundles one after another, yielding a frame before each; a failure sets
    /// ERROR_AssetBundle and the remaining bundles are still attempted.
    /// </summary>
    public IEnumerator PrepareAssets(Dictionary<string, UnityAssetBundleInformation> requiredAssetBundles)
    {
        // Waiting For UI...
        yield return null;

        if (requiredAssetBundles != null && requiredAssetBundles.Count > 0)
        {
            foreach (string abName in requiredAssetBundles.Keys)
            {
                yield return null;
                yield return StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew(abName,
                    requiredAssetBundles[abName].Version,
                    requiredAssetBundles[abName].CRC,
                    false,
                    (string bundleName) =>
                    {
                        // Each success restarts the stuck timer, so the 30-second limit applies
                        // per bundle rather than to the whole download.
                        stuckingTime = MAX_ALLOW_STUCK_TIME;
                        assetBundleDoneCount++;
                    },
                    () =>
                    {
                        stateChange(AssetBundlePatcherState_New.ERROR_AssetBundle);
                    }));
            }
        }
        else
        {
            // An empty set goes straight to AssetBundleLoaded; Update's count check would also
            // pass with an empty queue.
            stateChange(AssetBundlePatcherState_New.AssetBundleLoaded);
        }
    }


    /// <summary>
    /// Loads every queued bundle in order, counting each success and unloading it at once followed
    /// by a garbage collection.
    /// </summary>
    public IEnumerator fetchOneAssetBundle()
    {
        stateChange(AssetBundlePatcherState_New.AssetBundleLoading);


        foreach (SingleBundleVersion singlePatch in ABPatchQueue)
        {
            yield return StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew(singlePatch.bundleName,
                singlePatch.version,
                0,
                true,
                (string bundleName) =>
                {
                    Instance.assetBundleDoneCount++;
                    DorvimexAssetBundleReader.UnloadAssetBundle(bundleName);
                    System.GC.Collect();
                },
                () =>
                {
                    stateChange(AssetBundlePatcherState_New.ERROR_AssetBundle);
                }));
        }
    }

    private void goingToDone()
    {
        // Done is set before the file is written, so the state no longer reaches this method
        // again.
        stateChange(AssetBundlePatcherState_New.Done);




        // FileMode.Create replaces any earlier file, so the next run compares against exactly this
        // list.
        Stream newABStream = new FileStream(Application.persistentDataPath + "/" + CLIENT_ASSET_BUNDLE_FILE_NAME, FileMode.Create, FileAccess.Write);
        TotalAssetBundleVersion.storeToStream(newABStream, newBundleVersion);

        // Both fields now point to the same object.
        oldBundleVersion = newBundleVersion;

        newABStream.Close();

        // Keeps the timer from ever running out after completion.
        stuckingTime = float.MaxValue;
        // Clears the loader's already-loaded flag once the patch has finished.
        UnityExcelManagerLoader.Instance.ExcelIsAlreadyLoaded = false;
    }

    public void deleteAssetBundleFile()
    {
        // Removing this file makes the next run treat every Start-time bundle as new.
        string clientABFileName = Application.persistentDataPath + "/" + CLIENT_ASSET_BUNDLE_FILE_NAME;
        File.Delete(clientABFileName);
    }
}
