/// <summary>
/// Tells the player the server did not answer in time; confirming takes the loading page down and
/// goes to the scene that reconnects (TimeOutDisconnect).
/// </summary>
public class UI_LoadingTimeOutPopUp : MultiUIPopUpPanel
{
    private static UI_LoadingTimeOutPopUp m_instance;
    public static UI_LoadingTimeOutPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_LoadingTimeOutPopUp>();
            }
            return m_instance;
        }
    }

    public void Confirm_OnClick()
    {
        Hide(true);
        UI_LoadingPage.Instance.hide();
        ChangeSceneHelper.goToTimeOutScene();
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
