/// <summary>
/// The guild's rivals.
/// </summary>
public class UI_Guild_RivalPanel : MultiUIPanelBase
{
    /// <summary>
    /// Awake sets this and OnDestroy clears it; while it is null, Instance asks the main UI manager
    /// for the panel and keeps the result.
    /// </summary>
    private static UI_Guild_RivalPanel m_instance;
    public static UI_Guild_RivalPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_Guild_RivalPanel>();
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
