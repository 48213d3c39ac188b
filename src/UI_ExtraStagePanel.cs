/// <summary>
/// The extra stages screen.
/// </summary>
public class UI_ExtraStagePanel : MultiUIPanelBase
{
    private static UI_ExtraStagePanel m_instance;
    public static UI_ExtraStagePanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ExtraStagePanel>();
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
