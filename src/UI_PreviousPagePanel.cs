/*
 * Back button panel that returns the UI manager to its previous saved config, unless the manager
 * is in the state that blocks it during the tutorial. Parameterless Show and Hide pass false to
 * the base versions.
 */
using UnityEngine;

public class UI_PreviousPagePanel : MultiUIPanelBase
{
    private static UI_PreviousPagePanel m_instance;
    public static UI_PreviousPagePanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_PreviousPagePanel>();
            }
            return m_instance;
        }
    }
    
    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }
    
    public void Show()
    {
        Show(false);
    }

    public void Hide()
    {
        Hide(false);
    }

    public void PreviousButton_OnClick()
    {
        // While the manager is in AvoidTutorial the click is ignored, so the tutorial flow cannot
        // be left with this button.
        if(UI_MainUIManager.Instance.uiManagerState != UIManagerState.AvoidTutorial)
        {
            UI_MainUIManager.Instance.GoBackPreviousConfig();
        }
    }
}
