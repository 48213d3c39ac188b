/*
 * Drives the start screen from the asset check, through login, to the next scene. Update moves a
 * state field forward one step per frame. It resets shared singletons, polls the asset bundle
 * patcher until it reports Done or an error, and sets up the login panel from the login type saved
 * in PlayerPrefs. It then waits for the player. A button path (onClick_GotoFunction, then
 * onOnLineUIButton_Click) checks the chosen server, builds the member data and sends the login.
 * The LoginManager callbacks only set state, errorType or loginResult, and Update shows the popups
 * or changes scene on a later frame. Error popups call Start again, which sets state back to
 * Starting and reruns the whole sequence.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;
using System.Collections.Generic;
using System;
using Dorvimex.PhotonClient;
using Dorvimex.Game.Entity;

/// <summary>
/// Start-screen controller driven by a state machine in Update: Starting, LoadingPanel,
/// EvrevioLogin, LoginPanelPrepare, LoginPanel, then CheckingVersion, Logining, LoginDone and Done
/// once a login is sent. ERROR_Appear may be set from callbacks and is handled on the next frame.
/// </summary>
public class SUI_Manager_New : MultiUIManager
{
    /// <summary>
    /// Set in Awake to the most recent instance; onClick_GotoFunction also goes through it rather
    /// than this.
    /// </summary>
    public static SUI_Manager_New Instance
	{
        get{ return _instance; }
	}
	private static SUI_Manager_New _instance;

	public Camera uiMainCamera;

    public SUI_SystemLoadingPanel systemLoadingPanel;
    public SUI_MainLoginPanel mainLoginPanel;
    public SUI_ServerSelectionPopup serverSelectionPopup;
	public SUI_LegacyLoginPopup legacyLoginPopup;

    public Text status1;
    public Text status2;
    public Text errorLog;
    public Text localVersionText;
    public Text currentVersionText;
	public Text excelVersionText;

    /// <summary>
    /// Update acts only on Starting, LoadingPanel, EvrevioLogin, LoginPanelPrepare, ERROR_Appear
    /// and LoginDone. In every other state it waits for a login callback or a button to change the
    /// value.
    /// </summary>
    public SUI_Manager_State state = SUI_Manager_State.Starting;
    /// <summary>
    /// Chooses which popup ErrorHandling shows, and is reset to None each time the Starting step
    /// runs.
    /// </summary>
    public SUI_ErrorType errorType = SUI_ErrorType.None;
    /// <summary>
    /// Set by onClick_GotoFunction before login and read by goToNextScene to pick the destination.
    /// </summary>
    public SceneName nextScene = SceneName.GameHall;

    /// <summary>
    /// Resolved in determineLoginSelectPanel and saved under CLIENT_LOGIN_TYPE as the enum member
    /// name, so Enum.Parse can read it back.
    /// </summary>
    public SUI_ClientLoginType clientLoginType;
    public const string CLIENT_LOGIN_TYPE = "CLIENT_LOGIN_TYPE";

	/// <summary>
	/// onOnLineUIButton_Click copies this flag and legacyLoginCode into LoginManager, and uses the
	/// code only when the flag is true.
	/// </summary>
	public bool legacyLogin;
	public string legacyLoginCode = string.Empty;
	
    void Awake()
    {
        _instance = this;

        if (GoogleAnalyticsV4.instance != null)
        {
			GoogleAnalyticsV4.instance.LogScreen(SceneName.StartingSceneNew.ToString());
        }
    }

	// Use this for initialization
	public void Start ()
    {
        if (localVersionText != null)
        {
            localVersionText.text = Application.version;
        }

        PlayerPrefs.SetInt("Tutorial", 1);

        // Hides the child panels found here. Because error popups call Start again, this also
        // clears any panel left open from an earlier pass.
        var panels = GetComponentsInChildren<MultiUIPanelBase>();
        foreach (var p in panels)
        {
            p.Hide(false);
        }

        // Setting Starting makes the next Update redo singleton resets, patcher reset and loading
        // callback registration.
        state = SUI_Manager_State.Starting;

        // Text from the Excel loader is appended to errorLog through showExcelDebugString.
        GameExcelManagerLoader.debugExcelTimeFunc = showExcelDebugString;

        errorLog.text = string.Empty;

        if (SceneLoadingSystem.Instance != null && SceneLoadingSystem.Instance.gameObject != null)
        {
            SceneLoadingSystem.Instance.destroySceneLoadingObject();
        }

        uiMainCamera.gameObject.SetActive(true);
    }

	// Update is called once per frame
	void Update ()
    {
        // status1 shows the current state name every frame.
        status1.text = state.ToString();

        if (state == SUI_Manager_State.Starting)
        {
            // Ensures DontDestroy exists before its Instance is used on the next line.
            DontDestroy.createIfNotExist();
            DontDestroy.Instance.destroyUnityIAPPlugin();
            DorvimexAssetBundlePatcher_New.Instance.reset();

            state = SUI_Manager_State.LoadingPanel;
            systemLoadingPanel.Show();
            UI_LoadingPage.Instance.ActiveGameObject(false);

            // Registers the loading page callbacks; errorLoadingAction turns any loading failure
            // into a Login error.
            ClientLoadingSystem.Instance.init(openLoadingAction, closeLoadingAction, errorLoadingAction);

            errorType = SUI_ErrorType.None;
        }
        else if (state == SUI_Manager_State.LoadingPanel)
        {
            // The first switch turns patcher error states into an errorType, and the second starts
            // or finishes the patcher. Any other patcher state leaves state as LoadingPanel, so
            // polling continues the next frame. Example: ERROR_DownLoadExcel sets ERROR_Appear
            // with Initial, and the popup opens on the next frame.
            switch (DorvimexAssetBundlePatcher_New.Instance.patcherState)
            {
                case AssetBundlePatcherState_New.ERROR_GameVersionData:
                case AssetBundlePatcherState_New.ERROR_GameVersionMajor:
                    {
                        state = SUI_Manager_State.ERROR_Appear;
                        errorType = SUI_ErrorType.Version;
                        break;
                    }
                case AssetBundlePatcherState_New.ERROR_NonExist:
                case AssetBundlePatcherState_New.ERROR_GetAssetBundleList:
                case AssetBundlePatcherState_New.ERROR_GetExcelDetail:
                case AssetBundlePatcherState_New.ERROR_DownLoadExcel:
                     {
                         state = SUI_Manager_State.ERROR_Appear;
                         errorType = SUI_ErrorType.Initial;
                         break;
                     }
            }

            switch (DorvimexAssetBundlePatcher_New.Instance.patcherState)
            {
                case AssetBundlePatcherState_New.NotExcute:
                    {
                        DorvimexAssetBundlePatcher_New.Instance.init();
                        break;
                    }
                case AssetBundlePatcherState_New.Done:
                    {
                        systemLoadingPanel.Hide();
                        mainLoginPanel.Show();
                        state = SUI_Manager_State.EvrevioLogin;
                        break;
                    }
            }
        }
        else if (state == SUI_Manager_State.EvrevioLogin)
        {
            // Runs for a single frame before moving on to LoginPanelPrepare.
            mainLoginPanel.fillAllLocalization();
            mainLoginPanel.onClick_Announcement();
            state = SUI_Manager_State.LoginPanelPrepare;
        }
        else if (state == SUI_Manager_State.LoginPanelPrepare)
        {
            if (GoogleAnalyticsV4.instance != null)
            {
				GoogleAnalyticsV4.instance.LogScreen(SceneName.StartingSceneNew.ToString() + "_LoadingDone");
            }

            // After this, LoginPanel has no branch in Update, so nothing advances until
            // onClick_GotoFunction sends a login.
            determineLoginSelectPanel();
            state = SUI_Manager_State.LoginPanel;
        }
        else if (state == SUI_Manager_State.ERROR_Appear)
        {
            // State changes before ErrorHandling so the popup is raised only once. Its confirm
            // action calls Start, which restarts from Starting.
            state = SUI_Manager_State.HandlingError;
            ErrorHandling();
        }
        else if (state == SUI_Manager_State.LoginDone)
        {
            // LoginDone comes from HandleGetAllResponseEvents. goToNextScene sets Done, so this
            // branch runs only once.
            DataManager.Instance.recomputeAllAfterGetDataFromServer();
            goToNextScene(true);
        }

        // loginResult is set by HandleLogInResponseEvents on failure and turned into a popup here.
        // It is then reset to NotExcute, so each failure shows one popup.
        if (loginResult != GameOPResultCode.NotExcute)
        {
			if (loginResult == GameOPResultCode.Login_AccountFreezed)
			{
				string accountFreezeTitle = PanelContentExcelManager.GetContentText("AccountFreezeTitle");
				string accountFreezeContent = PanelContentExcelManager.GetContentText("AccountFreezeContent");
				string accountFreezeConfirmButton = PanelContentExcelManager.GetContentText("AccountFreezeButton");
				
				UI_AccountFreezePopUp.Instance.Show(accountFreezeTitle,accountFreezeContent, accountFreezeConfirmButton,
				                                    onClickAccountFreezeConfirm);
			}
			else
			{
	            string errorstring = string.Empty;

	            // For third-party validation failures, the member's fromType (for example
	            // "Facebook") is passed so the message can name the source.
	            if (loginResult == GameOPResultCode.ThirdPartyValidationFail)
	            {
	                errorstring = loginResult.getDisplayString(LoginManager.Instance.memberData.fromType.ToString());
	            }
	            else
	            {
	                errorstring = loginResult.getDisplayString();
	            }
	            var confirmPopUp = UI_RealConfirmOnlyPopUp.Instance;
	            confirmPopUp.Show(PanelContentExcelManager.GetContentText("Login_ErrorTitle")
	                             , errorstring
	                             , PanelContentExcelManager.GetContentText("Login_ErrorConfirm")
	                             , () =>
	                                {
	                                    UI_RealConfirmOnlyPopUp.Instance.Hide();
	                                });
			}

            loginResult = GameOPResultCode.NotExcute;
        }

        // Each touch that begins this frame spawns a tap effect at its world position under
        // Camera.main.
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                Vector3 pos = Camera.main.ScreenToWorldPoint(touch.position);
                HandleClickEffect(pos);
            }
        }
    }

    /// <summary>
    /// Picks the login UI from the saved type. With no saved type, a stored machineCode gives
    /// QuickLogin_FBNotSeen and no machineCode gives RealNone. A saved FBLogin with no
    /// FacebookManager also gives RealNone. RealNone changes the player UI, and the other cases
    /// switch to quick or Facebook mode.
    /// </summary>
    void determineLoginSelectPanel()
    { 
        string clientLoginTypeString = PlayerPrefs.GetString(CLIENT_LOGIN_TYPE, SUI_ClientLoginType.DefaultNone.ToString());
        // Enum.Parse throws if the stored string is not a member name of SUI_ClientLoginType.
        clientLoginType = (SUI_ClientLoginType)Enum.Parse(typeof(SUI_ClientLoginType), clientLoginTypeString);

        if (clientLoginType == SUI_ClientLoginType.DefaultNone)
        {
            string machineCode = PlayerPrefs.GetString("machineCode", string.Empty);
            bool hasPlayedBefore = machineCode != string.Empty;

            if (hasPlayedBefore)
            {
                clientLoginType = SUI_ClientLoginType.QuickLogin_FBNotSeen;
            }
            else
            {
                clientLoginType = SUI_ClientLoginType.RealNone;
            }
        }

        if (clientLoginType == SUI_ClientLoginType.FBLogin && FacebookManager.Instance == null)
        {
            clientLoginType = SUI_ClientLoginType.RealNone;
        }

        if (clientLoginType == SUI_ClientLoginType.RealNone)
        {
            SUI_MainLoginPanel.Instance.ChangePlayerUI(true);
        }      
        else if (clientLoginType == SUI_ClientLoginType.QuickLogin_FBNotSeen)
        {
            SUI_BindAccountToFBPopup.Instance.Show();
            // The bind popup appears once per saved state. setToQuickLoginMode(true) stores
            // QuickLogin_FBSeen, so the next run takes the FBSeen branch and skips the popup.
            setToQuickLoginMode(true);
        }    
        else if (clientLoginType == SUI_ClientLoginType.QuickLogin_FBSeen)
        {
            setToQuickLoginMode(true);
        }
        else if (clientLoginType == SUI_ClientLoginType.FBLogin)
        {
            setToFBLoginMode();
        }
    }

    /// <summary>
    /// Shows the quick account on the login panel and saves QuickLogin_FBSeen or
    /// QuickLogin_FBNotSeen, depending on hasFBSeen.
    /// </summary>
    public void setToQuickLoginMode(bool hasFBSeen = false)
    {
        SUI_MainLoginPanel.Instance.setTxtCurrentAccount(LoginType.Quick, string.Empty);

        if (hasFBSeen)
        {
            clientLoginType = SUI_ClientLoginType.QuickLogin_FBSeen;
        }
        else
        {
            clientLoginType = SUI_ClientLoginType.QuickLogin_FBNotSeen;
        }

        PlayerPrefs.SetString(CLIENT_LOGIN_TYPE, clientLoginType.ToString());
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Without a logged-in Facebook session, this falls back to quick mode with hasFBSeen false.
    /// That saves QuickLogin_FBNotSeen, so the bind popup returns on the next start.
    /// </summary>
    public void setToFBLoginMode()
    {
        if (FacebookManager.Instance == null || !FacebookManager.Instance.isFBLogin)
        {
            setToQuickLoginMode();
            return;
        }

        SUI_MainLoginPanel.Instance.setTxtCurrentAccount(LoginType.Facebook, FacebookManager.Instance.UserId);
        clientLoginType = SUI_ClientLoginType.FBLogin;
        PlayerPrefs.SetString(CLIENT_LOGIN_TYPE, clientLoginType.ToString());
        PlayerPrefs.Save();
    }

    public void HandleClickEffect(Vector3 pos)
    {
        // Each call loads a new effect under the main camera and places it at z -1.
        GameObject effectPrefab = UI_PrefabLoader.Load("tap_screen_effect", Camera.main.gameObject, typeof(UI_MainUIManager));
        effectPrefab.transform.localScale = Vector3.one;
        effectPrefab.transform.position = new Vector3(pos.x, pos.y, -1f);
    }

    /// <summary>
    /// Saves the chosen server, attaches this manager's handlers to LoginManager, builds the member
    /// data and sends the login. The handlers are attached before the login type is checked, so the
    /// early returns below leave them attached without sending anything.
    /// </summary>
    public void onOnLineUIButton_Click()
    {
        int targetServerId = DataManager.Instance.clientCacheData.serverId;
        DataManager.Instance.clientCacheData.saveData();

        LoginManager.Instance.targetServer = ServerDataExcelEntity.Instance.GetDataByID(targetServerId);
        LoginManager.Instance.HandleLogInResponseEvents = HandleLogInResponseEvents;
        LoginManager.Instance.HandleVersionCheckResponseEvents = HandleVersionCheckResponseEvents;
        LoginManager.Instance.HandleGetAllResponseEvents = HandleGetAllResponseEvents;
        LoginManager.Instance.HandleThirdPartyLoginFail = handleThirdPartyLoginError;

        var memData = new MemberDBEntity();

        // The machine code comes from deviceUniqueIdentifier on first login and is reused
        // afterwards. determineLoginSelectPanel treats its presence as having played before.
        string storeMachineCode = PlayerPrefs.GetString("machineCode", string.Empty);
        if (storeMachineCode == string.Empty)
        {
            storeMachineCode = SystemInfo.deviceUniqueIdentifier;
            PlayerPrefs.SetString("machineCode", storeMachineCode);
        }

        List<string> informationIndexForThirdParty = new List<string>();

        // No login is sent for DefaultNone or RealNone.
        if (clientLoginType == SUI_ClientLoginType.DefaultNone || clientLoginType == SUI_ClientLoginType.RealNone)
        {
            return;
        }
        else if (clientLoginType == SUI_ClientLoginType.QuickLogin_FBNotSeen || clientLoginType == SUI_ClientLoginType.QuickLogin_FBSeen)
        {
            memData.isQuickLogin = true;
            memData.machineCode = storeMachineCode;
            // Quick login uses the machine code as both machineCode and account.
            memData.account = storeMachineCode;
            memData.session = string.Empty;
            memData.fromType = LoginType.Quick.ToString();
        }
        else if (clientLoginType == SUI_ClientLoginType.FBLogin)
        {
            // FBLogin needs a logged-in Facebook session; without one, nothing is sent.
            if (FacebookManager.Instance == null || !FacebookManager.Instance.isFBLogin)
            {
                return;
            }

            memData.isQuickLogin = false;
            memData.machineCode = storeMachineCode;
            memData.account = FacebookManager.Instance.UserId;
            memData.session = string.Empty;
            memData.fromType = LoginType.Facebook.ToString();
            informationIndexForThirdParty.Add(FacebookManager.Instance.getUserToken);
        }

        LoginManager.Instance.memberData = memData;

		if (legacyLogin)
		{
            LoginManager.Instance.legacyCode = legacyLoginCode;
        }
        else
		{
			LoginManager.Instance.legacyCode = string.Empty;
		}

        // Only when sending succeeds does the Login loading unit start and state move to
        // CheckingVersion. From there, HandleVersionCheckResponseEvents and
        // HandleLogInResponseEvents take over.
        if ( LoginManager.Instance.login().IsGeneralSuccsess() )
        {
            ClientLoadingSystem.Instance.startUnitLoading_Specific(true, "Login", LoginManager.Instance.loginRequest, new List<System.Action>(), false, 25f);
            state = SUI_Manager_State.CheckingVersion;
        }
    }

    /// <summary>
    /// Ends the Login loading unit and detaches all response callbacks. state is not changed here.
    /// </summary>
    public void handleThirdPartyLoginError(string error)
    {
        ClientLoadingSystem.Instance.endUnitLoading("Login");

        LoginManager.Instance.unregisterAllResponseCallback();
    }

    /// <summary>
    /// A major or minor version mismatch both lead to a Version error popup on the next frame. Any
    /// other result moves state to Logining.
    /// </summary>
    public void HandleVersionCheckResponseEvents(VersionCheckResponse response)
    {
        if (response.Result == VersionCheckResultCode.MajorIncorrect)
        {
            state = SUI_Manager_State.ERROR_Appear;
            errorType = SUI_ErrorType.Version;
        }
        else if (response.Result == VersionCheckResultCode.MinorIncorrect)
        {
            state = SUI_Manager_State.ERROR_Appear;
            errorType = SUI_ErrorType.Version;
        }
        else
        {
            state = SUI_Manager_State.Logining;
        }
    }

    public void ErrorHandling()
    {
        // The text asset is split on ';'. Fields 0 to 2 hold the Version popup and fields 3 to 5
        // the Initial popup, so it needs at least six fields.
        TextAsset text = Resources.Load<TextAsset>("Param/NonExcelText");
        string[] param = text.ToString().Split(';');

        if (errorType == SUI_ErrorType.Version)
        {
            UI_RealConfirmOnlyPopUp.Instance.Show(param[0], param[1], param[2], 
               () => {
                    UI_RealConfirmOnlyPopUp.Instance.Hide();
                    Start();
                    // After restarting, the Version popup also opens the package update URL.
                    Application.OpenURL(Config.PKGUpdateUrl);
                });
        }
        else if (errorType == SUI_ErrorType.Initial)
        {
            UI_RealConfirmOnlyPopUp.Instance.Show(param[3], param[4], param[5],
                    () => {
                        UI_RealConfirmOnlyPopUp.Instance.Hide();
                        Start();
                    });
        }
        else
        {
            // Other error types build their content key from the enum name; for example, Login
            // reads "Starting_LoginErrorContent".
            UI_RealConfirmOnlyPopUp.Instance.Show(PanelContentExcelManager.GetContentText("Starting_ErrorTitle")
                , PanelContentExcelManager.GetContentText("Starting_" + errorType. ToString() + "ErrorContent")
                , PanelContentExcelManager.GetContentText("Starting_Confirm")
                , () =>
                {
                    UI_RealConfirmOnlyPopUp.Instance.Hide();
                    Start();
                });
        }
    }

    /// <summary>
    /// On success, requests all player data with an empty type set and starts a GetData loading
    /// unit. A non-empty legacyCode in the response deletes every PlayerPrefs key, which includes
    /// the saved login type and machineCode. On failure, the result is stored for Update to show,
    /// and the Login unit ends.
    /// </summary>
    public void HandleLogInResponseEvents(LogInResponse response)
    {
        if (response.Result.IsGeneralSuccsess() )
        {
            GetAllDataRequest request = new GetAllDataRequest(new HashSet<PlayerDataType>());
            DorvimexPhotonClient.Instance.SendRequest(request);
            ClientLoadingSystem.Instance.startUnitLoading_Specific(true, "GetData", request, new List<System.Action>(), true, 25f);

            if (response.legacyCode != null && response.legacyCode != string.Empty)
            {
                PlayerPrefs.DeleteAll();
            }
        }
        else
        {
			loginResult = response.Result;
			ClientLoadingSystem.Instance.endUnitLoading("Login");
        }
    }

	/// <summary>
	/// NotExcute means no login failure is waiting to be shown.
	/// </summary>
	private GameOPResultCode loginResult = GameOPResultCode.NotExcute;

	public void onClickAccountFreezeConfirm ()
	{
		UI_AccountFreezePopUp.Instance.Hide ();
	}

    /// <summary>
    /// Ends the Login loading unit, stores player and friend data, and rebuilds XData. Setting
    /// LoginDone lets Update change scene on the next frame.
    /// </summary>
    public void HandleGetAllResponseEvents(GetAllDataResponse response)
    {
        ClientLoadingSystem.Instance.endUnitLoading("Login");
        DataManager.Instance.setPlayerData(response.playerData);
        DataManager.Instance.friendList     = response.friendList;

        XDataHelper.clearAndInitAll();
        XDataHelper.handleXData(response.xWholeData);

        state = SUI_Manager_State.LoginDone;
    }

    public void goToNextScene(bool isOnline)
    {
        // Response callbacks are detached before leaving, so later responses do not reach this
        // manager's handlers.
        LoginManager.Instance.unregisterAllResponseCallback();

        state = SUI_Manager_State.Done;

        // For GameHall, the tutorial takes priority when isShowFirstTutorial is set. Other scenes
        // load through gotoFakeMode by scene name.
        if (nextScene == SceneName.GameHall && DataManager.Instance.isShowFirstTutorial)
        {
            ChangeSceneHelper.gotoTutorial();
        }
        else if (nextScene == SceneName.GameHall)
        {
            ChangeSceneHelper.gotoUIGameHall();
        }
        else
        {
            ChangeSceneHelper.gotoFakeMode(nextScene.ToString());
        }
    }

    public void openLoadingAction()
    {
        UI_LoadingPage.Instance.show();
    }

    public void closeLoadingAction()
    {
        UI_LoadingPage.Instance.hide();
    }

    /// <summary>
    /// Raised by ClientLoadingSystem when loading fails. The Login error popup is shown on the next
    /// Update, and callbacks are detached here.
    /// </summary>
    public void errorLoadingAction()
    {
        state = SUI_Manager_State.ERROR_Appear;
        errorType = SUI_ErrorType.Login;
         
        LoginManager.Instance.unregisterAllResponseCallback();
        UI_LoadingPage.Instance.hide();
    }

    public void showExcelDebugString(string str)
    {
        if (errorLog != null)
        {
            errorLog.text += str;
        }
    }

    /// <summary>
    /// Entry point from the login panel. It stores the legacy options and target scene, then checks
    /// the server before logging in. A serverId of -1 shows the select-server popup. An id missing
    /// from the patcher's serverList, or marked Maintain, Closed or NotActive, shows the
    /// closed-server popup. Example: a serverId of 3 that is not in serverList is treated as
    /// closed.
    /// </summary>
    public void onClick_GotoFunction(SceneName sceneName, bool legacyLogin = false, string legacyLoginCode = "")
    {

		this.legacyLogin     = legacyLogin;
		this.legacyLoginCode = legacyLoginCode;
        Instance.nextScene = sceneName;

        if (DataManager.Instance.clientCacheData.serverId == -1)
        {
            var confirmPopUp = UI_RealConfirmOnlyPopUp.Instance;
            confirmPopUp.Show(PanelContentExcelManager.GetContentText("Starting_ErrorTitle")
                              , PanelContentExcelManager.GetContentText("Starting_SelectServer")
                              , PanelContentExcelManager.GetContentText("Starting_Confirm")
                              , () =>
                                    {
                                        UI_RealConfirmOnlyPopUp.Instance.Hide();
                                    });
        }
        else
        {
            bool serverNotActive = false;

            if (!DorvimexAssetBundlePatcher_New.Instance.serverList.ContainsKey(DataManager.Instance.clientCacheData.serverId))
            {
                serverNotActive = true;
            }
            else
            {
				ServerStatus status = DorvimexAssetBundlePatcher_New.Instance.serverList[DataManager.Instance.clientCacheData.serverId];
                if (status == ServerStatus.Maintain || status == ServerStatus.Closed|| status == ServerStatus.NotActive)
                {
                    serverNotActive = true;
                }
            }


            if (serverNotActive)
            {
                var confirmPopUp = UI_RealConfirmOnlyPopUp.Instance;
                confirmPopUp.Show(PanelContentExcelManager.GetContentText("Starting_ErrorTitle")
                                  , PanelContentExcelManager.GetContentText("Starting_ServerIsClosed")
                                  , PanelContentExcelManager.GetContentText("Starting_Confirm")
                                  , () =>
                                  {
                                      UI_RealConfirmOnlyPopUp.Instance.Hide();
                                  });
            }
            else
            {
                Instance.onOnLineUIButton_Click();
            }
        }
    }
}
