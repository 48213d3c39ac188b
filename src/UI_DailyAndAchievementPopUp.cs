/// <summary>
/// The daily missions and achievements pop-up.
/// </summary>
public class UI_DailyAndAchievementPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_DailyAndAchievementPopUp m_instance;
    public static UI_DailyAndAchievementPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_DailyAndAchievementPopUp>();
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
