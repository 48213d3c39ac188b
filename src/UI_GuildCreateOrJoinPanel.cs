/// <summary>
/// The screen of a player without a guild, to create or join one.
/// </summary>
public class UI_GuildCreateOrJoinPanel : MultiUIPanelBase
{
    private static UI_GuildCreateOrJoinPanel m_instance;
    public static UI_GuildCreateOrJoinPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GuildCreateOrJoinPanel>();
            }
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
}
