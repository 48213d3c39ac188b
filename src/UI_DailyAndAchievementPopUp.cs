/// <summary>
/// The daily missions and achievements pop-up: the mission pop-up, titled by the show type it is
/// shown with (Show(MissionShowType)).
/// </summary>
public class UI_DailyAndAchievementPopUp : UI_MissionPopup, IBlackGroundOnClick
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
