/// <summary>
/// The new screen of the player's guild.
/// </summary>
public class UI_Guild_NewPanel : MultiUIPanelBase
{
    private static UI_Guild_NewPanel m_instance;
    public static UI_Guild_NewPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_Guild_NewPanel>();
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
