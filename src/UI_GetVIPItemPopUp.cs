/// <summary>
/// The items a VIP gift gave, shown as the item pop-up shows them.
/// </summary>
public class UI_GetVIPItemPopUp : UI_GetItemPopUp
{
    private static UI_GetVIPItemPopUp m_vipInstance;
    public static new UI_GetVIPItemPopUp Instance
    {
        get
        {
            if (m_vipInstance == null)
            {
                m_vipInstance = UI_MainUIManager.Instance.tryGetInstance<UI_GetVIPItemPopUp>();
            }
            return m_vipInstance;
        }
    }

    void Awake()
    {
        m_vipInstance = this;
    }

    void OnDestroy()
    {
        m_vipInstance = null;
    }
}
