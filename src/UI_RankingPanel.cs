/// <summary>
/// The leaderboards.
/// </summary>
public class UI_RankingPanel : MultiUIPanelBase
{
    private static UI_RankingPanel m_instance;
    public static UI_RankingPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_RankingPanel>();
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
