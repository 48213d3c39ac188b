/*
 * Builds the server picker. When shown, SUI_ServerSelectionPopup clears its grid, sorts the shared
 * server list by descending id, and creates one SUI_ServerDataItem for each server the patcher
 * lists with a status other than NotActive. Each item shows its id, name and status text, and
 * passes itself back when clicked. The popup then stores the chosen id in the client cache and
 * hides.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class SUI_ServerDataItem : MonoBehaviour
{
    public Sprite spriteCurrent;
    public Sprite spriteNonCurrent;

    public Image imgMain;

    public Text txtServerId;
    public Text txtServerName;
    public Text txtServerStatus;

    public ServerDataExcelEntity server;
    public ServerStatus serverStatus = ServerStatus.Closed;

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// A null server shows the select-server placeholder and is never drawn as selected. Otherwise
    /// the status comes from the patcher's serverList, defaulting to Closed when the id is missing.
    /// The status text key is built from the enum name, for example "ServerStatus_Maintain".
    /// </summary>
    public void init(ServerDataExcelEntity server, bool isSelected = false, Action<SUI_ServerDataItem> callback = null)
    {
        this.server = server;

        if (server == null)
        {
            txtServerId.text = string.Empty;
            txtServerName.text = PanelContentExcelManager.GetContentText("Starting_SelectServer");
            isSelected = false;

            serverStatus = ServerStatus.NotActive;
            txtServerStatus.text = string.Empty;
        }
        else
        {
            txtServerId.text = server.serverId.ToString();
            txtServerName.text = server.getName;

            if (DorvimexAssetBundlePatcher_New.Instance.serverList.ContainsKey(server.serverId))
            {
                serverStatus = DorvimexAssetBundlePatcher_New.Instance.serverList[server.serverId];
            }
            else
            {
                serverStatus = ServerStatus.Closed;
            }

            txtServerStatus.text = PanelContentExcelManager.GetContentText("ServerStatus_" + serverStatus.ToString());
        }

        if (isSelected)
        {
            imgMain.sprite = spriteCurrent;
        }
        else
        {
            imgMain.sprite = spriteNonCurrent;
        }

        onClick_callback = callback;
    }

    private Action<SUI_ServerDataItem> onClick_callback;
    /// <summary>
    /// Does nothing unless init was given a callback.
    /// </summary>
    public void onClick()
    {
        if (onClick_callback != null)
        {
            onClick_callback(this);
        }
    }
}

public class SUI_ServerSelectionPopup : MultiUIPanelBase
{
    private static SUI_ServerSelectionPopup m_instance;
    public static SUI_ServerSelectionPopup Instance
    {
        get { return m_instance;}
    }

    public SUI_ServerDataItem serverPrefab;
    public GridLayoutGroup grid;

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    void Update()
    {

    }

    protected override void OnShow()
    {
        base.OnShow();

        // Clears items from earlier shows so that reopening does not duplicate them.
        DestroyAllChildGameObject(grid.gameObject);

        var cur = ServerDataExcelEntity.Instance.GetDataByID(DataManager.Instance.clientCacheData.serverId);

        // Sorts the shared list in place, so other readers also see it in descending order; for
        // example, ids 1, 3, 2 become 3, 2, 1.
        ServerDataExcelEntity.Instance.GetList.Sort((x, y) => { return y.serverId.CompareTo(x.serverId); });

        // Servers missing from serverList or marked NotActive are skipped.
        foreach (var sr in ServerDataExcelEntity.Instance.GetList)
        {
            if (DorvimexAssetBundlePatcher_New.Instance.serverList.ContainsKey(sr.serverId))
            { 
                var type = DorvimexAssetBundlePatcher_New.Instance.serverList[sr.serverId];

                if (type == ServerStatus.NotActive)
                {
                    continue;
                }
            }
            else
            {
                continue;
            }

            // With no valid cached server, the first listed server (the highest id) is drawn as
            // selected. The cache is not changed.
            if (cur == null)
            {
                cur = ServerDataExcelEntity.Instance.GetDataByID(sr.serverId);
            }

            var serevrData = Instantiate(serverPrefab);

            serevrData.transform.SetParent(grid.transform);
            serevrData.transform.localScale = Vector3.one;
            
            bool isSelected = sr.serverId == cur.serverId;
            serevrData.init(sr, isSelected, onClick_Server);
        }
    }

    void onClick_Server(SUI_ServerDataItem obj)
    {
        // Clicking a null-server item leaves the cached id unchanged, but the popup hides either
        // way.
        if (obj.server != null)
        {
			DataManager.Instance.clientCacheData.serverId = obj.server.serverId;
        }
        Hide();
    }

    public void onClick_Hide()
    {
        Hide();
    }
}
