/*
 * Shows the popup where the player chooses between Facebook start and quick start. Like the bind
 * popup, it caches the Facebook login state on show, follows FacebookManager's login-change event
 * while visible, and swaps the login, logout and start buttons to match. The start handlers set
 * SUI_Manager_New's login type and mode and then close the popup.
 */
using UnityEngine;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;
using Dorvimex.Game.Entity;
using UnityEngine.UI;
using Dorvimex.Core.Data;

public class SUI_LoginMethodPopup : MultiUIPanelBase
{
    private static SUI_LoginMethodPopup m_instance;

    public Button btnFBStart;
    public Button btnFBLogin;
    public Button btnFBLogout;
    public Text txtCurrentFBAccount;

    private bool isFBLogin;

    public static SUI_LoginMethodPopup Instance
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
        if (FacebookManager.Instance != null)
        {
            isFBLogin = FacebookManager.Instance.isFBLogin;
            // Subscribed before the first redraw and removed in OnHide, so each show registers
            // exactly one handler.
            FacebookManager.Instance.onFBLoginChange += onFBLoginChange;
        }
        base.OnShow();
        renewFBState();
    }

    protected override void OnHide()
    {
        base.OnHide();
        if (FacebookManager.Instance != null)
        {
            FacebookManager.Instance.onFBLoginChange -= onFBLoginChange;

        }
    }

    /// <summary>
    /// Re-reads the manager instead of trusting hasLogin; a missing manager is treated as logged
    /// out.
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

    private void renewFBState()
    {
        // The Facebook start button only appears once logged in, alongside logout and the user id;
        // logged out, only the login button shows.
        if (FacebookManager.Instance != null && isFBLogin)
        {
            btnFBLogout.gameObject.SetActive(true);
            btnFBLogin.gameObject.SetActive(false);
            btnFBStart.gameObject.SetActive(true);
            txtCurrentFBAccount.text = FacebookManager.Instance.UserId;
        }
        else
        {
            btnFBStart.gameObject.SetActive(false);
            btnFBLogout.gameObject.SetActive(false);
            btnFBLogin.gameObject.SetActive(true);
            txtCurrentFBAccount.text = PanelContentExcelManager.GetContentText("LoginButton_NoAccount");
        }
    }

    public void onClick_FBStart()
    {
        // While not logged in, this button acts as the login button. Once logged in, it selects
        // Facebook mode and switches the main panel to the old-player layout.
        if (isFBLogin)
        {
            SUI_Manager_New.Instance.clientLoginType = SUI_ClientLoginType.FBLogin;
            SUI_Manager_New.Instance.setToFBLoginMode();
            Hide();
            SUI_MainLoginPanel.Instance.ChangePlayerUI(false);
        }
        else
        {
            onClick_FBLogin();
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

    public void onClick_QuickStart()
    {
        // Quick start records the login type as QuickLogin_FBNotSeen before switching to
        // quick-login mode.
        SUI_Manager_New.Instance.clientLoginType = SUI_ClientLoginType.QuickLogin_FBNotSeen;
        SUI_Manager_New.Instance.setToQuickLoginMode();
        Hide();
    }
    public void OnExitClick()
    {
        Hide();
    }
}
