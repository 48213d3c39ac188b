/*
 * Drives the start screen's mode selection panel. Mode buttons set StartingSceneController's next
 * scene and start offline or online login. A set of login sub-panels is shown and hidden, and a
 * list of buttons can be enabled or disabled together. Online buttons do nothing while the cached
 * server id is -1, the value SUI_ServerSelectionPanel stores for an item with no server. OnShow
 * hides every sub-panel and replaces any server id of zero or below with 4.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;


public class SUI_ModeSelectionPanel : MultiUIPanelBase
{
    #region Singleton
    private static SUI_ModeSelectionPanel m_instance;
    public static SUI_ModeSelectionPanel Instance
    {
        get { return m_instance; }
    }
    #endregion

    /// <summary>
    ///  伺服器選項
    /// </summary>
    public UnityEngine.UI.Text currentSelectServer;

    public GameObject loginPanel;
    public GameObject announcementPanel;
    public GameObject registPanel;
    public GameObject anotherAccountPanel;
    public GameObject accountComboBox;

    public UnityEngine.UI.Text currentAccountText;

    public List<UnityEngine.UI.Button> shouldCloseButtons = new List<UnityEngine.UI.Button>();

    void Awake()
    {
        // 全域變數 UI
        m_instance = this;
    }

    void OnDestroy()
    {
        // Clearing the static keeps Instance from pointing at a destroyed panel.
        m_instance = null;
    }

    void Update()
    {
        currentAccountText.text = "??";
        // The label is rewritten every frame with the device's unique identifier.
        currentAccountText.text = SystemInfo.deviceUniqueIdentifier;
    }

    protected override void OnLoadConfig(UIWidgetConfig config)
    {
        base.OnLoadConfig(config);

        // The panel shows itself only when the first config parameter converts to true. A value
        // that fails to convert throws, the exception is swallowed, and nothing happens.
        if (config.paramList.Count > 0)
        {
            try
            {
                bool isOnline = Convert.ToBoolean(config.paramList[0]);

                if (isOnline == true)
                {
                    OnShow();
                }
            }
            catch
            {
                // 直接略過
            }
        }
    }

    protected override void OnShow()
    {
        loginPanel.gameObject.SetActive(false);
        announcementPanel.gameObject.SetActive(false);
        registPanel.gameObject.SetActive(false);
        anotherAccountPanel.gameObject.SetActive(false);
        accountComboBox.gameObject.SetActive(false);


        // Any value of zero or below, including the -1 from server selection, becomes 4 here
        // before it is displayed.
        if (DataManager.Instance.clientCacheData.serverId <= 0)
        {
            DataManager.Instance.clientCacheData.serverId = 4;
        }
        currentSelectServer.text = "Server = " + DataManager.Instance.clientCacheData.serverId;
        base.OnShow();
    }

    /// <summary>
    /// 按紐到本機伺服器列表介面
    /// </summary>
    public void onSelectServerClick()
    {
        // Opens the server list. SUI_ServerSelectionPanel returns to StartMain after a server is
        // picked.
        StartingSceneController.Instance.nextScene = SceneName.GameHall.ToString();
        StartingSceneController.Instance.switchPanels(PanelName.StartServerList);
    }

    /// <summary>
    /// 按紐到大廳的離線按鈕回調函式
    /// </summary>
    public void onOffLineModeClick()
    {
        StartingSceneController.Instance.nextScene = SceneName.GameHall.ToString();
        StartingSceneController.Instance.onOfflineUIButton_Click();
    }

    /// <summary>
    /// 按鈕到大廳的線上按鈕回調函式
    /// </summary>
    public void onOnlineModeClick()
    {
        StartingSceneController.Instance.nextScene = SceneName.GameHall.ToString();

        // With no server chosen (-1), the click sets the next scene but starts nothing.
        if (DataManager.Instance.clientCacheData.serverId == -1)
        {
        }
        else
        {
            StartingSceneController.Instance.onOnLineUIButton_Click();
        }
    }

    /// <summary>
    /// 按鈕到大廳的單機按鈕回調函式
    /// </summary>
    public void onOfflineIngameClick()
    {
        // Same offline path as onOffLineModeClick, but the destination is Temp_FakeData instead of
        // GameHall.
        StartingSceneController.Instance.nextScene = SceneName.Temp_FakeData.ToString();
        StartingSceneController.Instance.onOfflineUIButton_Click();
    }

    /// <summary>
    /// 按鈕到大廳的線上單機按鈕回調函式
    /// </summary>
    public void onOnlineIngameClick()
    {
        StartingSceneController.Instance.nextScene = SceneName.Temp_FakeData.ToString();

        if (DataManager.Instance.clientCacheData.serverId == -1)
        {
        }
        else
        {
            StartingSceneController.Instance.onOnLineUIButton_Click();
        }
    }

    /// <summary>
    /// 按鈕到大廳的線上PVP按鈕回調函式
    /// </summary>
    public void onOnlinePVPClick()
    {
        // Online start with Temp_FakePVP as the destination, under the same -1 rule.
        StartingSceneController.Instance.nextScene = SceneName.Temp_FakePVP.ToString();

        if (DataManager.Instance.clientCacheData.serverId == -1)
        {
        }
        else
        {
            StartingSceneController.Instance.onOnLineUIButton_Click();
        }
    }

    /// <summary>
    /// Disabling the Button components stops clicks while leaving the objects active. openButtons
    /// reverses this.
    /// </summary>
    public void closeButtons()
    {
        foreach (UnityEngine.UI.Button btn in shouldCloseButtons)
        {
            btn.enabled = false;
        }
    }

    public void openButtons()
    {
        foreach (UnityEngine.UI.Button btn in shouldCloseButtons)
        {
            btn.enabled = true;
        }
    }

    public void returnToLoginPanel()
    {
        loginPanel.gameObject.SetActive(true);
    }

    public void onClickAccountBtn()
    {
        accountComboBox.gameObject.SetActive(true);
    }

    public void onClickLoginBtn()
    {
        loginPanel.gameObject.SetActive(false);
        announcementPanel.gameObject.SetActive(true);
    }

    public void onClickAnotherAccountLogin()
    {
        anotherAccountPanel.gameObject.SetActive(true);
        loginPanel.gameObject.SetActive(false);
    }

    public void onClickReturn()
    {
        // Closes the alternate-account panel if it is open, otherwise the register panel, and the
        // login panel is shown either way.
        if (anotherAccountPanel.activeSelf)
        {
            anotherAccountPanel.gameObject.SetActive(false);
        }
        else if (registPanel.activeSelf)
        {
            registPanel.gameObject.SetActive(false);
        }
        returnToLoginPanel();
    }

    public void onClickCleanCache()
    {
        // Clears Unity's cache of downloaded asset bundles and also deletes the patcher's own
        // bundle files.
        Caching.CleanCache();
        DorvimexAssetBundlePatcher_New.Instance.deleteAssetBundleFile();
    }

    public void onClickBackground()
    {
        // Each background click closes one layer: the account list first, then the announcement.
        if (accountComboBox.activeSelf)
        {
            accountComboBox.gameObject.SetActive(false);
        }
        else if (announcementPanel.activeSelf)
        {
            announcementPanel.gameObject.SetActive(false);
        }
    }

    public void onClickRegist()
    {
        registPanel.gameObject.SetActive(true);
        loginPanel.gameObject.SetActive(false);
    }


    public void onClickSelectAccount()
    { 
    }
}
