/// <summary>
/// The roulette screen.
/// </summary>
public class UI_RoulettePanel : MultiUIPanelBase
{
    private static UI_RoulettePanel m_instance;
    public static UI_RoulettePanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_RoulettePanel>();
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
