/*
 * Drives the main login screen. Each frame it shows the cached server's id, name and status. Its
 * buttons open the server list, bind, legacy and tutorial flows or start a scene. It also switches
 * between a new-player layout and an old-player layout. Until the announcement has been opened,
 * which sets hasAcceptRegulation, the server list, account change, tutorial, start, legacy, cache
 * and scene buttons do nothing.
 */
using UnityEngine;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;
using Dorvimex.Game.Entity;
using UnityEngine.UI;
using Dorvimex.Core.Data;

public class SUI_MainLoginPanel : MultiUIPanelBase
{
    private static SUI_MainLoginPanel m_instance;

    public Text textServerId;
    public Text textServerName;
    public Text textServerStatus;
    public Button btnFacebookBind;

    public Text txtCurrentAccount;

    /// <summary>
    /// False from Awake and set true only by OnRegulationAccept, which runs when the announcement
    /// button is pressed.
    /// </summary>
    bool hasAcceptRegulation;

    public GameObject oldPlayerUI;
    public GameObject newPlayerUI;
    public Text tip;

    public static SUI_MainLoginPanel Instance
    {
        get
        {
            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;
        hasAcceptRegulation = false;
    }

    void OnDestroy()
    {
        m_instance = null;

    }

    /// <summary>
    /// Runs every frame once the base panel reports it is initialized, so the labels follow changes
    /// to the cached server id or server status.
    /// </summary>
    void Update()
    {
        if (m_isInitialized)
        {
            int serverId = DataManager.Instance.clientCacheData.serverId;
            ServerDataExcelEntity serverData = ServerDataExcelEntity.dataManager.GetDataByID(serverId);
            // noError stays false if the server id is not in the table, the patcher has no entry
            // for it, or its status is NotActive. In any of these cases all three labels are reset
            // and the select-server prompt is shown.
            bool noError = false;
            if (serverData != null)
            {
                textServerId.text = serverData.serverId.ToString();
                textServerName.text = serverData.getName;
                if (DorvimexAssetBundlePatcher_New.Instance.serverList.ContainsKey(serverData.serverId))
                {
                    ServerStatus status = DorvimexAssetBundlePatcher_New.Instance.serverList[serverData.serverId];
                        if (status != ServerStatus.NotActive)
                        {
                        // The status text is looked up by a key built from the enum name, so a
                        // status named X reads the key "ServerStatus_X".
                        textServerStatus.text = PanelContentExcelManager.GetContentText("ServerStatus_" + status.ToString());
                        noError = true;
                        }
                }
            }
            if (!noError)
            {
                textServerId.text = string.Empty;
                textServerName.text = PanelContentExcelManager.GetContentText("Starting_SelectServer");
                textServerStatus.text = string.Empty;
            }
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
    }
    
    public void fillAllLocalization()
    {
    }
    /// <summary>
    /// Only the Quick and Facebook login types change the labels; any other type leaves them as
    /// they are.
    /// </summary>
    public void setTxtCurrentAccount(LoginType memberLoginType, string account)
    {
        if (memberLoginType == LoginType.Quick)
        {
            tip.text = PanelContentExcelManager.GetContentText("Login_Account_Tip_QuickStart");
            txtCurrentAccount.text = PanelContentExcelManager.GetContentText("LoginButton_Type_Quick");
            btnFacebookBind.gameObject.SetActive(true);
        }
        else if (memberLoginType == LoginType.Facebook)
        {
            string text = PanelContentExcelManager.GetContentText("LoginButton_Type_Facebook");
            // The Facebook label text is used as a format string, with the account placed into it.
            txtCurrentAccount.text = string.Format(text, account);
            btnFacebookBind.gameObject.SetActive(false);
            tip.text = PanelContentExcelManager.GetContentText("Login_Account_Tip_FacebookStart");
        }
    }
    public void onClick_Announcement()
    {
        OnRegulationAccept();
    }
    public void onClick_Regulation()
    {
        UI_RegulationPopUp.Instance.Show(UI_RegulationPopUp.ShowType.NoButton);
    }
    /// <summary>
    /// Opening the announcement counts as accepting the regulation; the flag is set as soon as the
    /// popup is shown, not when it is confirmed.
    /// </summary>
    void OnRegulationAccept()
    {
        UI_RealConfirmOnlyPopUp.Instance.Show(PanelContentExcelManager.GetContentText("Starting_AnnouncementTitle")
        , DorvimexAssetBundlePatcher_New.Instance.announcement,
        PanelContentExcelManager.GetContentText("Starting_Confirm"), () =>
        {
            UI_RealConfirmOnlyPopUp.Instance.Hide();
        });
        hasAcceptRegulation = true;
    }
    void OnRegulationRefuse ()
    {
        Application.Quit();
	}

    public void onClick_ServerList()
    {
        if (hasAcceptRegulation)
        {
            SUI_ServerSelectionPopup.Instance.Show();
        }
    }

    public void onClick_InitStar()
    {

    }

    public void onClick_ChangeAccount()
    {
        if (hasAcceptRegulation)
        {
            if (FacebookManager.Instance != null)
            {
                // Logs out of Facebook before showing the new-player layout, so the player picks a
                // login method again.
                FacebookManager.Instance.Logout();
            }
            Debug.Log("onClick_ChangeAccount");
            ChangePlayerUI(true);
        }
    }
    public void onClick_FacebookBind()
    {
        // When the client is already in Facebook login mode, pressing this only hides the button
        // instead of opening the bind popup.
        if(SUI_Manager_New.Instance.clientLoginType == SUI_ClientLoginType.FBLogin)
        {
            btnFacebookBind.gameObject.SetActive(false);
        }else{
            SUI_BindAccountToFBPopup.Instance.Show();
        }
        
    }
    public void onClick_GoToTutorialStartingScene()
    {
        if (hasAcceptRegulation)
        {
            TutorialStartingSceneController.staticForceTutorial = true;
            Application.LoadLevel("TutorialStartingScene");
        }
    }
    public void onClick_StartGame()
    {
        if (hasAcceptRegulation)
        {
            SUI_Manager_New.Instance.onClick_GotoFunction(SceneName.GameHall);
        }
    }

    public void onClick_LegacyLogin()
    {
        if (hasAcceptRegulation)
        {
            SUI_LegacyLoginPopup.Instance.Show();
        }
    }
    public void onClick_CleanCache()
    {
        if (hasAcceptRegulation)
        {
            // After the downloaded asset bundle files are deleted, the manager's Start is run
            // again to repeat the startup sequence.
            DorvimexAssetBundlePatcher_New.Instance.deleteAssetBundleFile();
            SUI_Manager_New.Instance.Start();
        }
    }

    public void onClick_Ingame()
    {
        if (hasAcceptRegulation)
        {
            SUI_Manager_New.Instance.onClick_GotoFunction(SceneName.Temp_FakeData);
        }
    }
    public void onClick_PVP()
    {
        if (hasAcceptRegulation)
        {
            SUI_Manager_New.Instance.onClick_GotoFunction(SceneName.Temp_FakePVP);
        }
    }

    public void onClick_SummitPVP()
    {
        if (hasAcceptRegulation)
        {
            SUI_Manager_New.Instance.onClick_GotoFunction(SceneName.Temp_FakeSummitPVP);
        }
    }
    public void onClick_FarQuest()
    {
        if (hasAcceptRegulation)
        {
            SUI_Manager_New.Instance.onClick_GotoFunction(SceneName.Temp_FakeFarQuest);
        }
    }

    public void onClick_SkillTest()
    {
        if (hasAcceptRegulation)
        {
            SUI_Manager_New.Instance.onClick_GotoFunction(SceneName.SkillTest);
        }
    }

    /// <summary>
    /// The two layouts are exclusive; true, the default, shows the new-player layout.
    /// </summary>
    public void ChangePlayerUI(bool newUI = true)
    {
        oldPlayerUI.SetActive(!newUI);
        newPlayerUI.SetActive(newUI);
    }

    public void NewPlayerUI_OnQuickStart()
    {

            // Does the same as the other quick-start path and then shows the old-player layout, as
            // ChangePlayerUI(false) would.
            SUI_Manager_New.Instance.clientLoginType = SUI_ClientLoginType.QuickLogin_FBNotSeen;
            SUI_Manager_New.Instance.setToQuickLoginMode();
            oldPlayerUI.SetActive(true);
            newPlayerUI.SetActive(false);
    }
    public void NewPlayerUI_OnFbStart()
    {
        // When no Facebook session exists, the login method popup is opened. Otherwise Facebook
        // mode is set and the old-player layout is shown.
        if (!FacebookManager.Instance.isFBLogin)
        {
            SUI_LoginMethodPopup.Instance.Show();
        }
        else
        {
            SUI_Manager_New.Instance.clientLoginType = SUI_ClientLoginType.FBLogin;
            SUI_Manager_New.Instance.setToFBLoginMode();
            ChangePlayerUI(false);
        }
        SUI_Manager_New.Instance.clientLoginType = SUI_ClientLoginType.FBLogin;
        SUI_Manager_New.Instance.setToFBLoginMode();
    }
}
