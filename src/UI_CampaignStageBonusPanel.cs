/// <summary>
/// The bonuses of the campaign stages.
/// </summary>
public class UI_CampaignStageBonusPanel : MultiUIPanelBase
{
    private static UI_CampaignStageBonusPanel m_instance;
    public static UI_CampaignStageBonusPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_CampaignStageBonusPanel>();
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
