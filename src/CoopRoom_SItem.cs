using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A co-op room of the lobby's list, by the properties it lists for the lobby (DorvimexRoomOptions);
/// its join button joins it through the room list.
/// </summary>
public class CoopRoom_SItem : MonoBehaviour
{
    public Text txtRoomName;
    public Text txtHostName;
    public Text txtStageName;
    public Text txtLimitLevel;

    private string m_roomName;

    public void setRoom(RoomInfo room)
    {
        m_roomName = room.Name;
        txtRoomName.text = room.Name;
        txtHostName.text = (string)room.CustomProperties[DorvimexRoomOptions.RoomPropInLobbyName.HostName.ToString()];
        txtStageName.text = CampaignStageExcelManager.Instance.GetDataByID((string)room.CustomProperties[DorvimexRoomOptions.RoomPropInLobbyName.StageData.ToString()]).getName;
        txtLimitLevel.text = room.CustomProperties[DorvimexRoomOptions.RoomPropInLobbyName.PlayerMinLevel.ToString()].ToString();
    }

    public void onClick_Join()
    {
        UI_CoopRoomListPopUp.Instance.join(m_roomName);
    }
}
