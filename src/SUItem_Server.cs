using System;
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One server of the server list: shows the server it is given and tells its listeners when it
/// is clicked. A null server stands for "no server chosen".
/// </summary>
public class SUItem_Server : MonoBehaviour
{
    public Text txtServerId;
    public Text txtServerName;

    public Action<SUItem_Server> onClickCallback;

    private ServerDataExcelEntity m_server;
    public ServerDataExcelEntity server
    {
        get
        {
            return m_server;
        }
        set
        {
            m_server = value;
            if (m_server == null)
            {
                txtServerId.text = string.Empty;
                txtServerName.text = PanelContentExcelManager.GetContentText("Starting_SelectServer");
            }
            else
            {
                txtServerId.text = m_server.serverId.ToString();
                txtServerName.text = m_server.getName;
            }
        }
    }

    public void onClick()
    {
        if (onClickCallback != null)
        {
            onClickCallback(this);
        }
    }
}
