/// <summary>
/// The screen that combines scraps into items.
/// </summary>
public class UI_ScrapCombinePanel : MultiUIPanelBase
{
    private static UI_ScrapCombinePanel m_instance;
    public static UI_ScrapCombinePanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ScrapCombinePanel>();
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
