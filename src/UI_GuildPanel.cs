/// <summary>
/// The screen of the player's guild.
/// </summary>
public class UI_GuildPanel : MultiUIPanelBase
{
    /// <summary>
    /// Set by Awake and cleared by OnDestroy; while it is null, Instance asks the main UI manager
    /// for the panel and keeps what it returns.
    /// </summary>
    private static UI_GuildPanel m_instance;
    public static UI_GuildPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GuildPanel>();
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
