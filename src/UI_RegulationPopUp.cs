/*
 * Terms popup over scrolling text, optionally with accept and refuse buttons. Show stores the
 * callbacks, enables the buttons when they are requested, and opens the panel. Closing by button
 * or background tap runs the refuse callback, while accepting requires the reader to be near the
 * bottom first. Hiding the panel stops any scroll motion.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UI_RegulationPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    public enum ShowType
    {
        HasButton,
        NoButton,
    }

    public ScrollRect ScrollView;

    public Button acceptButton;
    public Button refuseButton;

    private static UI_RegulationPopUp m_instance;
    public static UI_RegulationPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_RegulationPopUp>();
            }
            return m_instance;
        }
    }

    private ShowType mShowType;
    private Action acceptCallBack;
    private Action refuseCallBack;

    public void Show(ShowType showType, Action acceptCallBack = null, Action refuseCallBack = null)
    {
        mShowType = showType;
        this.acceptCallBack = acceptCallBack;
        this.refuseCallBack = refuseCallBack;
        // Only the HasButton case changes the buttons; NoButton leaves them as they were last set.
        if( showType == ShowType.HasButton)
        {
            acceptButton.gameObject.SetActive(true);
            refuseButton.gameObject.SetActive(true);
            acceptButton.interactable = true;
        }
        base.Show(true);
    }


    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    // Update is called once per frame
    void Update()
    {
    }

    protected override void OnHide()
    {
        base.OnHide();
        MultiUIPanelBase.StopScrollView(ScrollView);
    }

    /// <summary>
    /// The refuse callback, if any, runs before the popup hides.
    /// </summary>
    public void CloseButton_OnClick()
    {
        if (refuseCallBack != null)
        {
            refuseCallBack();
        }
        Hide();
    }

    public void AcceptButton_OnClick()
    {
        // verticalNormalizedPosition is 1 at the top and 0 at the bottom, so a press while above
        // 0.1 jumps to the bottom instead of accepting. For example, a press at 0.6 scrolls down,
        // and a second press accepts.
        if (ScrollView.verticalNormalizedPosition > 0.1f)
        {
            ScrollView.verticalNormalizedPosition = 0;
        }
        else
        {
            if (acceptCallBack != null)
            {
                acceptCallBack();
            }
            Hide();
        }
    }
    #region IBlackGroundOnClick implementation
    public void BlackBackground_OnClick()
    {
        // A background tap counts as refusing: it runs the refuse callback and then hides the
        // popup.
        CloseButton_OnClick();            
    }
    #endregion
}
