/// <summary>
/// An equipment of the index book, shown as the item description shows it.
/// </summary>
public class UI_EquipmentPopUp : UI_ItemDescriptionPopUp
{
    private static UI_EquipmentPopUp m_equipmentInstance;
    public static new UI_EquipmentPopUp Instance
    {
        get
        {
            if (m_equipmentInstance == null)
            {
                m_equipmentInstance = UI_MainUIManager.Instance.tryGetInstance<UI_EquipmentPopUp>();
            }
            return m_equipmentInstance;
        }
    }

    void Awake()
    {
        m_equipmentInstance = this;
    }

    void OnDestroy()
    {
        m_equipmentInstance = null;
    }
}
