/// <summary>
/// The enchantment screen.
/// </summary>
public class UI_EnchantPanel : MultiUIPanelBase
{
    private static UI_EnchantPanel m_instance;
    public static UI_EnchantPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_EnchantPanel>();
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
