using UnityEngine;

/// <summary>
/// The game hall's extend list: a button opens and closes the area holding the extend buttons,
/// whose reminders NewContentReminder keeps.
/// </summary>
public class UI_ExtendPanel : MultiUIPanelBase
{
    private static UI_ExtendPanel m_instance;
    public static UI_ExtendPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ExtendPanel>();
            }
            return m_instance;
        }
    }

    public GameObject extendArea;

    public bool IsExtend
    {
        get
        {
            return extendArea.activeSelf;
        }
    }

    public void onClick_Extend()
    {
        extendArea.SetActive(!extendArea.activeSelf);
        if (IsExtend)
        {
            NewContentReminder.Instance.checkExtendList();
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
