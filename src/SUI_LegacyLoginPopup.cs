/*
 * Shows the popup where a player types a legacy code. On show it displays the name of the cached
 * server and hides the error label. A blank code shows the error, and a non-blank code goes to the
 * manager to open the game hall with that code.
 */
using UnityEngine;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;
using Dorvimex.Game.Entity;
using UnityEngine.UI;
using Dorvimex.Core.Data;

public class SUI_LegacyLoginPopup : MultiUIPanelBase
{
    private static SUI_LegacyLoginPopup m_instance;

    public InputField inputLegacyCode;
    public Text txtServer;
    public Text txtErrorCode;

    public static SUI_LegacyLoginPopup Instance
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
        base.OnShow();
        // Looks up the server by the cached id each time the popup opens, so the label follows the
        // latest server selection.
        ServerDataExcelEntity serverData = ServerDataExcelEntity.dataManager.GetDataByID(DataManager.Instance.clientCacheData.serverId);
        txtServer.text = serverData.getName;
        txtErrorCode.gameObject.SetActive(false);
    }
    public void onClick_Hide()
    {
        Hide();
    }

    public void onClick_LegacyLogin()
    {
        // Surrounding whitespace is trimmed, so a code of only spaces counts as empty and shows
        // the error instead of being sent.
        string legacyCode = inputLegacyCode.text.Trim();
        if (legacyCode == string.Empty)
        {
            txtErrorCode.gameObject.SetActive(true);
            return;
        }
        else
        {
            SUI_Manager_New.Instance.onClick_GotoFunction(SceneName.GameHall, true, legacyCode);
        }
    }
}
