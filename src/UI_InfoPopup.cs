/*
 * Shows a given text in a pop-up and closes it when the dark background is clicked; Instance
 * returns the live panel, which Awake sets and OnDestroy clears.
 */
using UnityEngine.UI;

/// <summary>
/// A text of information, such as a gift's description.
/// </summary>
public class UI_InfoPopup : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_InfoPopup m_instance;
    public static UI_InfoPopup Instance
    {
        get
        {
            // Null before Awake has run or after OnDestroy; in that case the main UI manager is
            // asked for the panel.
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_InfoPopup>();
            }
            return m_instance;
        }
    }

    public Text txtContent;


    public void Show(string content)
    {
        txtContent.text = content;
        base.Show(true);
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
