/*
 * Shows a message with a single confirm button and an optional callback; tapping the button or the
 * background closes it the same way.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_RealConfirmOnlyPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_RealConfirmOnlyPopUp m_instance;

    public Text txtTitle;
    public Text txtContent;
    public Text txtButtonConfirm;
    public System.Action onConfirmClick;

    /// <summary>
    /// Canvas sorting order captured right after Show and restored on close, undoing any raise by
    /// setTemporaryMaximumHeight.
    /// </summary>
    private int uiHeight;

    public static UI_RealConfirmOnlyPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_RealConfirmOnlyPopUp>();
            }

            return m_instance;
        }
    }

    public void Show(string title, string content, string buttonText, System.Action onConfirmClick = null)
    {
        txtTitle.text = title;
        txtContent.text = content;
        txtButtonConfirm.text = buttonText;

        this.onConfirmClick = onConfirmClick;

        base.Show();
        uiHeight = GetComponent<Canvas>().sortingOrder;
    }

    public void setTemporaryMaximumHeight()
    {
        // 32767 is the largest value a Canvas sorting order accepts, placing this popup above
        // canvases with lower orders until it closes.
        GetComponent<Canvas>().sortingOrder = 32767;
    }

    public void BlackBackground_OnClick()
    {
        GetComponent<Canvas>().sortingOrder = uiHeight;
        Confirm_OnClick();
    }

    public void Confirm_OnClick()
    {
        GetComponent<Canvas>().sortingOrder = uiHeight;
        // Hides before invoking the callback, so the callback runs with this popup already closed.
        base.Hide();
        if (onConfirmClick != null)
        {
            onConfirmClick();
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
}
