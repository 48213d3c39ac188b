/*
 * Privacy policy popup with no data of its own: it keeps a static instance that is set in Awake
 * and cleared in OnDestroy, and it closes when the dark background is clicked.
 */
using Dorvimex.Game.Entity;
using UnityEngine.UI;


public class UI_PrivacyPolicyPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_PrivacyPolicyPopUp m_instance;
    public static  UI_PrivacyPolicyPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_PrivacyPolicyPopUp>();
            }
            return m_instance;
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

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }
}
