/*
 * Shows a single-button message popup that is reached through a lazily resolved static instance.
 * Callers choose a ShowType and pass callbacks and a content key through Show or ShowGuide. These
 * store everything in fields and then call the base panel's Show(true). OnShow runs the optional
 * show callback and then RenewData, which looks up the text, fills Content and labels the button
 * for the type. Clicks go through onClick or Confirm_OnClick to the stored callbacks. OnHide
 * clears every callback once the panel is initialized, so callbacks must be supplied again for
 * each opening.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UI_YesOrNoPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{

    /// <summary>
    /// GoToButton_OnClick passes this to every guide callback, so guide callbacks always receive
    /// false.
    /// </summary>
    public const bool GUIDE_TO_TARGET_SAVE_CONFIG = false; // 是否自動前往設定功能

    #region Member

    /// <summary>
    /// 單例物件
    /// </summary>
    private static UI_YesOrNoPopUp m_instance;
    /// <summary>
    /// UI實體物件
    /// </summary>
    public static UI_YesOrNoPopUp Instance
    {
        get
        {
            // Awake normally sets the instance, and OnDestroy clears it; until then the getter
            // asks the UI manager for one.
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_YesOrNoPopUp>();
            }
            return m_instance;
        }
    }
    /// <summary>
    /// 開啟類型
    /// </summary>
    public enum ShowType
    {
        YesOrNo,
        /// <summary>
        /// VIP confirms like YesOrNo and differs only in the button label.
        /// </summary>
        VIP,
        /// <summary>
        /// Guide sends confirm clicks to the guide callback instead of the confirm callbacks.
        /// </summary>
        Guide,
        /// <summary>
        /// With DirectYesOrNo, SetParameter shows m_contentName itself as the message and drops the
        /// looked-up text, the replacement and the subtitle.
        /// </summary>
        DirectYesOrNo,
    }
    #endregion

    #region UIComponent
    /// <summary>
    /// 提示內容
    /// </summary>
    public Text Content;
    /// <summary>
    /// 若顯示是透過commonpopup0001則顯示此
    /// </summary>
    public GameObject ShowOneButtonObj;
    /// <summary>
    /// 單一的確認按鈕
    /// </summary>
    public Button ConfirmButton;
    /// <summary>
    /// showOneButton sets this label for the current ShowType.
    /// </summary>
    public Text txtConfirmText;



    #endregion


    #region Private
    /// <summary>
    /// 是否確認要執行的方法(動作)
    /// </summary>
    private System.Action m_confirmAction;

    /// <summary>
    /// If both this and m_confirmAction are set, Confirm_OnClick runs m_confirmAction first and
    /// then this with m_confirmIntParam.
    /// </summary>
    private Action<int> m_confirmActionWithInt;

    /// <summary>
    /// 是否取消要執行的方法(動作)
    /// </summary>
    private System.Action m_cancelAction;
    /// <summary>
    /// 是否導到某功能
    /// </summary>
    private System.Action<bool> m_guideAction;
    /// <summary>
    /// 要顯示的文字內容
    /// </summary>
    private string m_contentName;

    /// <summary>
    /// This is the argument handed to m_confirmActionWithInt on confirm.
    /// </summary>
    private int m_confirmIntParam;
    /**
     * 要顯示的文字內容 要替代的字串
     */
    private string m_replaceContent = "";
    /// <summary>
    /// 提示的副標
    /// </summary>
    private string m_subContent = "";
    /// <summary>
    /// Only the longer ShowGuide overload sets these, and OnHide clears them.
    /// </summary>
    private Action m_onShowAction;
    private Action m_onHideAction;
    /// <summary>
    /// 開啟類型
    /// </summary>
    private ShowType m_showType;
    #endregion

    /// <summary>
    /// 設定提示內容
    /// </summary>
    /// <param name="_content"></param>
    public void SetParameter(string _content, string _replaceContent, string _subContent)
    {
        // Without a Content text component, nothing is written, including the DirectYesOrNo
        // override.
        if (Content == null)
        {
            return;
        }

        // A null or empty replacement shows the looked-up text unchanged; otherwise UI_Utility
        // merges the replacement into it.
        if (_replaceContent == string.Empty || _replaceContent == null)
        {
            Content.text = _content;
        }
        else
        {
            string _fullContent = UI_Utility.ReplaceStringWithResourceContent(_content, _replaceContent);
            Content.text = _fullContent;
        }

        // The subtitle is read from the field, not a parameter, and goes on a new line below the
        // message.
        if (m_subContent != string.Empty)
        {
            Content.text += "\n" + m_subContent;
        }

        // This runs last, so it overwrites everything written above.
        if (m_showType == ShowType.DirectYesOrNo)
        {
            Content.text = m_contentName;
        }
    }
    /// <summary>
    /// 開啟
    /// </summary>
    /// <param name="_type"></param>
    public void Show(ShowType _type, Action confirmAction, System.Action cancelAction, string contentName, string replaceContent = "")
    {
        m_showType = _type;
        m_confirmAction = confirmAction;
        m_cancelAction = cancelAction;
        m_contentName = contentName;
        m_replaceContent = replaceContent;
        // Each Show call resets the subtitle, so one left by an earlier guide popup is not shown
        // again.
        m_subContent = string.Empty;
        Show(true);
    }

    /// <summary>
    /// 開啟
    /// </summary>
    /// <param name="_type"></param>
    public void Show(ShowType _type, System.Action<int> confirmActionWithInt, int confirmIntParam, System.Action cancelAction, string contentName, string replaceContent = "")
    {
        m_showType = _type;
        m_confirmActionWithInt = confirmActionWithInt;
        m_confirmIntParam = confirmIntParam;
        m_cancelAction = cancelAction;
        m_contentName = contentName;
        // The replacement is stored as given, as in the other overload.
        m_replaceContent = replaceContent;
        // This clears any subtitle left by an earlier ShowGuide, as the other overload does.
        m_subContent = string.Empty;
        Show(true);
    }

    /// <summary>
    /// 開啟是否要導引到功能
    /// </summary>
    public void ShowGuide(System.Action<bool> guideAction, System.Action cancelAction, string contentName, string replaceContent = "", string subContent = "")
    {
        // The type is forced to Guide, so clicks reach m_guideAction.
        m_showType = ShowType.Guide;
        m_guideAction = guideAction;
        m_cancelAction = cancelAction;
        m_contentName = contentName;
        m_replaceContent = replaceContent;
        m_subContent = subContent;
        Show(true);
    }

    public void ShowGuide(System.Action<bool> guideAction, System.Action cancelAction, System.Action onShowAction, System.Action onHideAction, string contentName, string replaceContent = "", string subContent = "")
    {
        // These are stored before delegating; the shorter overload leaves any earlier values in
        // place.
        m_onShowAction = onShowAction;
        m_onHideAction = onHideAction;
        ShowGuide(guideAction, cancelAction, contentName, replaceContent, subContent);
    }

    protected override void OnShow()
    {
        base.OnShow();
        if (m_onShowAction != null)
        {
            // The show callback runs before the text is filled in.
            m_onShowAction();
        }
        RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();

        // m_contentName is a lookup key here, except under DirectYesOrNo, where SetParameter shows
        // it raw.
        string _content = PanelContentExcelManager.GetContentText(m_contentName);
        SetParameter(_content, m_replaceContent, m_subContent);
        showOneButton();
    }

    void showOneButton()
    {
        /* 以下功能統一用只有一個按鈕 */
        if (m_showType == ShowType.DirectYesOrNo || m_showType == ShowType.YesOrNo)
        {
            // YesOrNo and DirectYesOrNo share the plain confirm label.
            txtConfirmText.text = PanelContentExcelManager.GetContentText("ConfirmPopup_Confirm");
        }
        else if (m_showType == ShowType.Guide)
        {
            txtConfirmText.text = PanelContentExcelManager.GetContentText("ConfirmPopup_Guide");
        }
        else if (m_showType == ShowType.VIP)
        {
            txtConfirmText.text = PanelContentExcelManager.GetContentText("ConfirmPopup_CheckVIP");
        }
    }

    protected override void OnHide()
    {
        if (m_onHideAction != null)
        {
            // The hide callback runs before the clearing below, while it is still set.
            m_onHideAction();
        }

        // Callbacks are cleared only after initialization.
        if (m_isInitialized == true)
        {
            m_confirmAction = null;
            m_confirmActionWithInt = null;
            m_cancelAction = null;
            m_guideAction = null;
            m_onShowAction = null;
            m_onHideAction = null;
        }
        base.OnHide();
    }

    /// <summary>
    /// 點擊actionui
    /// </summary>
    public void onClick()
    {
        /* 以下功能統一用只有一個按鈕 */
        if (m_showType == ShowType.Guide)
        {
            // Guide goes to the guide action; the other three types go to the confirm callbacks.
            GoToButton_OnClick();
        }
        else if (m_showType == ShowType.DirectYesOrNo
            || m_showType == ShowType.YesOrNo
            || m_showType == ShowType.VIP)
        {
            Confirm_OnClick();
        }

    }

    /// <summary>
    /// 當按下「確認」按鈕時執行
    /// </summary>
    public void Confirm_OnClick()
    {
        // Confirm_OnClick also handles Guide, so a button wired straight to it still behaves
        // correctly.
        if (m_showType == ShowType.Guide)
        {
            GoToButton_OnClick();
        }
        else
        {
            if (m_confirmAction != null)
            {
                m_confirmAction();
            }
            if (m_confirmActionWithInt != null)
            {
                m_confirmActionWithInt(m_confirmIntParam);
            }
        }
    }


    /// <summary>
    /// 當按下「前往」按鈕時執行
    /// </summary>
    public void GoToButton_OnClick()
    {
        if (m_guideAction != null)
        {
            // Nothing happens if no guide callback was given.
            m_guideAction(GUIDE_TO_TARGET_SAVE_CONFIG);
        }
    }
    /// <summary>
    /// 當按下「取消」按鈕時執行
    /// </summary>
    public void Cancel_OnClick()
    {
        if (m_cancelAction != null)
        {
            m_cancelAction();
        }
    }
    /// <summary>
    /// 當按下黑色背景時執行
    /// </summary>
    public void BlackBackground_OnClick()
    {
        // Closing from the background does not run the cancel callback.
        Hide(true);
    }




    private void OnDestroy()
    {
        // This clears the static reference so the Instance getter fetches a fresh panel later.
        m_instance = null;
    }

    void Awake()
    {
        m_instance = this;
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public override void Initialize()
    {
        base.Initialize();
    }
}
