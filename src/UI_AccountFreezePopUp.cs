/*
 * Shows a frozen-account notice whose title, message, button label and button action all come from
 * the caller. Show stores the action and opens the pop-up, and the confirm button runs that action
 * without hiding the pop-up itself.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tells the player the account is frozen, with one button whose action the caller gives.
/// </summary>
public class UI_AccountFreezePopUp : MultiUIPopUpPanel
{
    private static UI_AccountFreezePopUp m_instance;
    public static UI_AccountFreezePopUp Instance
    {
        // Unlike the other pop-ups, this is not looked up through UI_MainUIManager, so it stays
        // null until Awake has run on the pop-up's object.
        get
        {
            return m_instance;
        }
    }

    public Text txtTitle;
    public Text txtContent;
    public Text txtButtonConfirm;

    private System.Action onConfirmClick;

    public void Show(string title, string content, string buttonText, System.Action onConfirmClick)
    {
        txtTitle.text = title;
        txtContent.text = content;
        txtButtonConfirm.text = buttonText;
        this.onConfirmClick = onConfirmClick;

        base.Show();
    }

    public void Confirm_OnClick()
    {
        // Each Show replaces the stored action, and a null action makes the button do nothing.
        if (onConfirmClick != null)
        {
            onConfirmClick();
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
