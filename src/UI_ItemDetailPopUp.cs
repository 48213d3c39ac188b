/// <summary>
/// An item of the bag in detail, shown as the item description shows it.
/// </summary>
public class UI_ItemDetailPopUp : UI_ItemDescriptionPopUp
{
    private static UI_ItemDetailPopUp m_detailInstance;
    public static new UI_ItemDetailPopUp Instance
    {
        get
        {
            if (m_detailInstance == null)
            {
                m_detailInstance = UI_MainUIManager.Instance.tryGetInstance<UI_ItemDetailPopUp>();
            }
            return m_detailInstance;
        }
    }

    void Awake()
    {
        m_detailInstance = this;
    }

    void OnDestroy()
    {
        m_detailInstance = null;
    }
}
