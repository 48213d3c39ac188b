using UnityEngine.UI;

/// <summary>
/// The co-op room the player has made or joined, by its name; CoopPhotonManager takes it off the
/// room's events when the connection fails.
/// </summary>
public class UI_CoopRoomPanel : MultiUIPanelBase
{
    private static UI_CoopRoomPanel m_instance;
    public static UI_CoopRoomPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_CoopRoomPanel>();
            }
            return m_instance;
        }
    }

    public Text txtRoomName;

    private string m_roomName;
    private RoomOptions m_roomOptions;

    public UIWidgetConfig CreateConfig(string roomName, RoomOptions roomOptions)
    {
        return new UIWidgetConfig(this, roomName, roomOptions);
    }

    protected override void OnLoadConfig(UIWidgetConfig config)
    {
        base.OnLoadConfig(config);
        m_roomName = config.GetParamter<string>(0);
        m_roomOptions = config.GetParamter<RoomOptions>(1);
        txtRoomName.text = m_roomName;
    }

    /// <summary>
    /// The panel no longer follows its room.
    /// </summary>
    public void UnregistCallbacks()
    {
        m_roomName = null;
        m_roomOptions = null;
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
