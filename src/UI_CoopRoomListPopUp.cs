using Dorvimex.Game.Utilities;
using UnityEngine.UI;

/// <summary>
/// Joins a co-op room by its name, once the room check lets the player in.
/// </summary>
public class UI_CoopRoomListPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_CoopRoomListPopUp m_instance;
    public static UI_CoopRoomListPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_CoopRoomListPopUp>();
            }
            return m_instance;
        }
    }

    public InputField inputRoomName;

    public void onClick_Join()
    {
        string roomName = inputRoomName.text;
        GameOPResultCode result = CoopPhotonManager.CheckRoom(roomName, DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level);
        if (result.IsGeneralSuccsess() == false)
        {
            TextAlertSystem.Instance.Show(result, 1.5f);
            return;
        }
        Hide(true);
        CoopPhotonManager.Instance.JoinRoom(roomName);
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }
}
