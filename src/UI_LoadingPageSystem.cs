/// <summary>
/// Sets the loading page up for the game hall: it starts taken down, and the hall's loading
/// units put it up while they wait.
/// </summary>
public class UI_LoadingPageSystem
{
    private static UI_LoadingPageSystem m_instance;
    public static UI_LoadingPageSystem Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new UI_LoadingPageSystem();
            }
            return m_instance;
        }
    }

    public void Initialize()
    {
        UI_LoadingPage.Instance.ActiveGameObject(true);
        UI_LoadingPage.Instance.hide();
    }
}
