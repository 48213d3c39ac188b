/*
 * Shows the dialog that binds the current quick-login device account to a Facebook account. On
 * show it copies the Facebook login state from FacebookManager, subscribes to its login-change
 * event and redraws the buttons, and on hide it unsubscribes. Pressing bind picks a server,
 * rebuilds the Photon client for it and sends a ParseMemeberClientRequest that pairs the
 * machine-code account with the Facebook user and token. FBBind_ResponseCallback then shows a
 * result popup and, on success, switches the login manager to Facebook mode.
 */
using UnityEngine;
using System.Collections;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.PhotonClient;
using Dorvimex.Game.Entity;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Facebook.Unity;

public class SUI_BindAccountToFBPopup : MultiUIPanelBase
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance is null until the panel object has woken
    /// and after it is destroyed.
    /// </summary>
    private static SUI_BindAccountToFBPopup m_instance;

    public Button btnFBBind;
    public Button btnFBLogin;
    public Button btnFBLogout;
    public GameObject cancleBtn;
    public Text txtCurrentFBAccount;
    public Text tip;
    public Text step;

    /// <summary>
    /// Local copy of FacebookManager.isFBLogin, refreshed on show and on each login-change event;
    /// renewFBState and onClick_FBBind read it.
    /// </summary>
    private bool isFBLogin;

    public static SUI_BindAccountToFBPopup Instance
    {
        get
        {
            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    protected override void OnShow()
    {
        // The state is read and the handler is subscribed before base.OnShow, so renewFBState
        // below draws the current state, and later logins or logouts redraw it.
        if (FacebookManager.Instance != null)
        {
            isFBLogin = FacebookManager.Instance.isFBLogin;
            FacebookManager.Instance.onFBLoginChange += onFBLoginChange;
        }
        base.OnShow();
        renewFBState();
    }

    protected override void OnHide()
    {
        base.OnHide();
        // Unsubscribing here stops a hidden panel from redrawing; each show adds exactly one
        // handler again.
        if (FacebookManager.Instance != null)
        {
            FacebookManager.Instance.onFBLoginChange -= onFBLoginChange;

        }
    }

    /// <summary>
    /// The hasLogin argument is ignored and the state is re-read from the manager; a missing
    /// manager counts as logged out.
    /// </summary>
    private void onFBLoginChange(bool hasLogin)
    {
        if (FacebookManager.Instance != null)
        {
            isFBLogin = FacebookManager.Instance.isFBLogin;
            renewFBState();
        }
        else
        {
            isFBLogin = false;
            renewFBState();
        }
    }

    /// <summary>
    /// The two branches switch each control the other touches, so the panel is either in the
    /// logged-in layout (bind, cancel and logout shown, Facebook user id displayed) or the
    /// logged-out layout (only login shown, the no-account text displayed).
    /// </summary>
    private void renewFBState()
    {
        if (FacebookManager.Instance!=null && isFBLogin)
        {
            btnFBBind.gameObject.SetActive(true);
            cancleBtn.SetActive(true);

            tip.text= PanelContentExcelManager.GetContentText("Login_Account_Tip_FacebookStart");
            step.text = PanelContentExcelManager.GetContentText("Login_Account_FacebookLogin_Step2");
            btnFBBind.interactable = true;
            btnFBLogout.gameObject.SetActive(true);
            btnFBLogin.gameObject.SetActive(false);
            txtCurrentFBAccount.text = FacebookManager.Instance.UserId;
        }
        else
        {
            tip.text = PanelContentExcelManager.GetContentText("Login_Account_Tip_QuickStart");
            step.text = PanelContentExcelManager.GetContentText("Login_Account_FacebookLogin_Step1");
            btnFBBind.gameObject.SetActive(false);
            cancleBtn.SetActive(false);
            btnFBBind.interactable = false;
            btnFBLogout.gameObject.SetActive(false);
            btnFBLogin.gameObject.SetActive(true);
            txtCurrentFBAccount.text = PanelContentExcelManager.GetContentText("LoginButton_NoAccount");
        }
    }

    public void onClick_FBBind()
    {
        if (isFBLogin && FacebookManager.Instance!=null)
        {
            // A value of -1 means no server is cached, so one is chosen from the server table.
            int serverId = DataManager.Instance.clientCacheData.serverId;
            if (serverId == -1)
            {
                // The loop does not break, so the last server in the table that the patcher lists
                // with a status other than NotActive is chosen. For example, if servers 1 and 3
                // are active and 2 is NotActive, serverId becomes 3.
                foreach (ServerDataExcelEntity serverData in ServerDataExcelEntity.dataManager.GetList)
                {
                    if (DorvimexAssetBundlePatcher_New.Instance.serverList.ContainsKey(serverData.serverId))
                    {
                        ServerStatus status = DorvimexAssetBundlePatcher_New.Instance.serverList[serverData.serverId];
                        if (status != ServerStatus.NotActive)
                        {
                            serverId = serverData.serverId;
                        }
                    }
                }
            }
            ServerDataExcelEntity selectServerData = ServerDataExcelEntity.dataManager.GetDataByID(serverId);
            // The Photon client is cleared and recreated so that the connection is built against
            // the chosen server's IP, with automatic version checking turned off, before
            // Initialize is called.
            DorvimexPhotonClient.Instance = null;
            DorvimexPhotonClient.GetPhotonClient(Config.DeviceType);


            DorvimexPhotonClient.Instance.shouldAutoVersionCheck = false;
            DorvimexPhotonClient.Instance.ServerAddress = selectServerData.serverIP;
            DorvimexPhotonClient.Instance.Initialize();

            // Clears the callbacks registered earlier on the wrapper, so the response of this
            // request is handled only through the callback passed below.
            DorvimexPhotonClientWrapper.Instance.unregisterAllCallback();
            // The machine code is created once from the device identifier and kept in PlayerPrefs,
            // so each later bind uses the same account name.
            string machineCode = PlayerPrefs.GetString("machineCode", string.Empty);
            if (machineCode == string.Empty)
            {
                machineCode = SystemInfo.deviceUniqueIdentifier;
                PlayerPrefs.SetString("machineCode", machineCode);

            }
            // The source account is the quick-login account whose account name is the machine
            // code. The target is the Facebook account named by the Facebook user id. Both carry
            // the same machine code and a memberKey of 0.
            MemberDBEntity memberFrom = new MemberDBEntity
            {
                machineCode = machineCode,
                account = machineCode,
                isQuickLogin = true,
                fromType = LoginType.Quick.ToString(),
                memberKey = 0
            };
            MemberDBEntity memberTo = new MemberDBEntity
            {
                machineCode = machineCode,
                account = FacebookManager.Instance.UserId,
                isQuickLogin=false,
                fromType = LoginType.Facebook.ToString(),
                memberKey = 0,
            };

            List<string> additionalInfo = new List<string>();
            // The Facebook access token goes to the server as the single entry of additionalInfo.
            additionalInfo.Add(FacebookManager.Instance.getUserToken);

            ParseMemeberClientRequest cr = new ParseMemeberClientRequest(memberFrom, memberTo, additionalInfo, FBBind_ResponseCallback);
            cr.doGopSendRequest();
            Debug.Log("hiii");
        }
    }
    /// <summary>
    /// Coroutine form of the same send: it yields until test() reports a manager and a login, then
    /// builds and sends the identical request.
    /// </summary>
    IEnumerator WaitforFbToken(MemberDBEntity memberFrom, MemberDBEntity memberTo)
    {
        Debug.Log("in wait");
        yield return new WaitUntil(() => test());
        Debug.Log("123");
        List<string> additionalInfo = new List<string>();
        additionalInfo.Add(FacebookManager.Instance.getUserToken);

        ParseMemeberClientRequest cr = new ParseMemeberClientRequest(memberFrom, memberTo, additionalInfo, FBBind_ResponseCallback);
        cr.doGopSendRequest();
    }
    public bool test()
    {
        // Same condition as onClick_FBBind: a FacebookManager exists and the cached flag says
        // logged in.
        if(FacebookManager.Instance != null && isFBLogin)
        {
            return true;
        }
        return false;
    }
    public void FBBind_ResponseCallback(ParseMemeberResponse response)
    {
        // Any general success switches to Facebook login mode and closes this panel.
        // SuccessButNoOldData shows the BindAcc_SuccessContent text formatted with the target
        // fromType. Other successes use the result code's own display string.
        if (response.result.IsGeneralSuccsess())
        {
            if (response.result == GameOPResultCode.SuccessButNoOldData)
            {
                UI_RealConfirmOnlyPopUp.Instance.Show(PanelContentExcelManager.GetContentText("BindAcc_SuccessTitle")
               , string.Format(PanelContentExcelManager.GetContentText("BindAcc_SuccessContent"), response.memberTo.fromType),
               PanelContentExcelManager.GetContentText("BindAcc_Confirm"), () =>
               {
                   UI_RealConfirmOnlyPopUp.Instance.Hide();
               });
                SUI_Manager_New.Instance.setToFBLoginMode();
                this.Hide();
            }
            else{
                UI_RealConfirmOnlyPopUp.Instance.Show(PanelContentExcelManager.GetContentText("BindAcc_SuccessTitle")
                , response.result.getDisplayString(response.memberTo.fromType),
                PanelContentExcelManager.GetContentText("BindAcc_Confirm"), () =>
                {
                    UI_RealConfirmOnlyPopUp.Instance.Hide();
                });
                SUI_Manager_New.Instance.setToFBLoginMode();
                this.Hide();
            }
        }
        else
        {
            // On failure the panel is hidden before the failure popup appears, and the login mode
            // is left unchanged.
            this.Hide();
            UI_RealConfirmOnlyPopUp.Instance.Show(PanelContentExcelManager.GetContentText("BindAcc_FailTitle")
                , response.result.getDisplayString(response.memberTo.fromType),
                PanelContentExcelManager.GetContentText("BindAcc_Confirm"), () =>
                {
                    UI_RealConfirmOnlyPopUp.Instance.Hide();
                });
        }
    }

    public void onClick_FBLogin()
    {
        if (FacebookManager.Instance != null)
        {
            FacebookManager.Instance.Login();
        }
    }

    public void onClick_FBLogout()
    {
        if (FacebookManager.Instance != null)
        {
            FacebookManager.Instance.Logout();
        }
    }
    public void onClick_Cancel()
    {
        Hide();
    }
}
