/// <summary>
/// The system settings pop-up, opened from the player settings.
/// </summary>
public class UI_SystemSettingPanel : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_SystemSettingPanel m_instance;
    public static UI_SystemSettingPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_SystemSettingPanel>();
            }
            return m_instance;
        }
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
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
