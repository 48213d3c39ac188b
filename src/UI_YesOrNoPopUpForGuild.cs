/*
 * Confirmation pop-up whose confirm button depends on ShowType: YesOrNo, DirectYesOrNo and VIP run
 * the stored confirm callbacks, while Guide runs the guide callback with false. Show and ShowGuide
 * store the callbacks and a content key, then call base.Show. OnShow runs the on-show callback and
 * then RenewData, which looks up the text by key and fills the message and button label. OnHide
 * runs the hide callback and then, once the panel is initialized, clears every callback. The
 * static Instance is set in Awake and cleared in OnDestroy.
 */
using Dorvimex.Game.Utilities;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UI_YesOrNoPopUpForGuild : MultiUIPopUpPanel, IBlackGroundOnClick
{
	public enum ShowType
	{
		YesOrNo,
		VIP,
		Guide,
		DirectYesOrNo
	}

	public const bool GUIDE_TO_TARGET_SAVE_CONFIG = false;

	private static UI_YesOrNoPopUpForGuild m_instance;

	public Text Content;

	public GameObject ShowOneButtonObj;

	public Button ConfirmButton;

	public Text txtConfirmText;

	private Action m_confirmAction;

	private Action<int> m_confirmActionWithInt;

	private Action m_cancelAction;

	private Action<bool> m_guideAction;

	private Action m_onShowAction;

	private Action m_onHideAction;

	private string m_contentName;

	private string m_replaceContent = string.Empty;

	private string m_subContent = string.Empty;

	private int m_confirmIntParam;

	private ShowType m_showType;

	public static UI_YesOrNoPopUpForGuild Instance => m_instance;

	private void OnDestroy()
	{
		m_instance = null;
	}

	public override void Initialize()
	{
		base.Initialize();
	}

	public void SetParameter(string _content, string _replaceContent, string _subContent)
	{
		if (!(Content == null))
		{
			// A null or empty replacement key shows the looked-up text unchanged, and any other
			// key is merged in through ReplaceStringWithResourceContent.
			if (_replaceContent == string.Empty || _replaceContent == null)
			{
				Content.text = _content;
			}
			else
			{
				string text = UI_Utility.ReplaceStringWithResourceContent(_content, _replaceContent);
				Content.text = text;
			}
			if (m_subContent != string.Empty)
			{
				// The sub-content goes on its own line below the main message.
				Content.text = Content.text + "\n" + m_subContent;
			}
			if (m_showType == ShowType.DirectYesOrNo)
			{
				// In DirectYesOrNo the content name itself is shown as the message, replacing the
				// looked-up text and the sub-content.
				Content.text = m_contentName;
			}
		}
	}

	public void Show(ShowType _type, Action confirmAction, Action cancelAction, string contentName, string replaceContent = "")
	{
		m_showType = _type;
		m_confirmAction = confirmAction;
		m_cancelAction = cancelAction;
		m_contentName = contentName;
		m_replaceContent = replaceContent;
		// Any int callback left from an earlier call is dropped so only this confirm action fires.
		m_confirmActionWithInt = null;
		m_subContent = string.Empty;
		base.Show(true);
	}

	public void Show(ShowType _type, Action<int> confirmActionWithInt, int confirmIntParam, Action cancelAction, string contentName, string replaceContent = "")
	{
		m_showType = _type;
		// The int callback gets confirmIntParam when confirm is pressed.
		m_confirmActionWithInt = confirmActionWithInt;
		m_confirmIntParam = confirmIntParam;
		m_cancelAction = cancelAction;
		m_contentName = contentName;
		m_replaceContent = replaceContent;
		m_subContent = string.Empty;
		base.Show(true);
	}

	/// <summary>
	/// This overload keeps whatever on-show and on-hide callbacks are stored; OnHide is what clears
	/// them.
	/// </summary>
	public void ShowGuide(Action<bool> guideAction, Action cancelAction, string contentName, string replaceContent = "", string subContent = "")
	{
		m_showType = ShowType.Guide;
		m_guideAction = guideAction;
		m_cancelAction = cancelAction;
		m_contentName = contentName;
		m_replaceContent = replaceContent;
		m_subContent = subContent;
		base.Show(true);
	}

	public void ShowGuide(Action<bool> guideAction, Action cancelAction, Action onShowAction, Action onHideAction, string contentName, string replaceContent = "", string subContent = "")
	{
		// These are stored before delegating so that the OnShow triggered by base.Show already
		// sees them.
		m_onShowAction = onShowAction;
		m_onHideAction = onHideAction;
		ShowGuide(guideAction, cancelAction, contentName, replaceContent, subContent);
	}

	protected override void OnShow()
	{
		base.OnShow();
		if (m_onShowAction != null)
		{
			m_onShowAction();
		}
		// The on-show callback runs before the content is filled in.
		RenewData();
	}

	public override void RenewData()
	{
		base.RenewData();
		string contentText = PanelContentExcelManager.GetContentText(m_contentName);
		SetParameter(contentText, m_replaceContent, m_subContent);
		showOneButton();
	}

	/// <summary>
	/// Sets the confirm button label according to the show type.
	/// </summary>
	private void showOneButton()
	{
		if (m_showType == ShowType.DirectYesOrNo || m_showType == ShowType.YesOrNo)
		{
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
			// The hide callback runs before the callbacks are cleared, so it can still be called
			// on this hide.
			m_onHideAction();
		}
		// Callbacks are cleared only once the panel is initialized, so a later Show must supply
		// them again.
		if (m_isInitialized)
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
	/// Sends the shared button to the guide or confirm handler according to the show type.
	/// </summary>
	public void onClick()
	{
		if (m_showType == ShowType.Guide)
		{
			GoToButton_OnClick();
		}
		else if (m_showType == ShowType.DirectYesOrNo || m_showType == ShowType.YesOrNo || m_showType == ShowType.VIP)
		{
			Confirm_OnClick();
		}
	}

	public void Confirm_OnClick()
	{
		if (m_showType == ShowType.Guide)
		{
			GoToButton_OnClick();
			return;
		}
		if (m_confirmAction != null)
		{
			m_confirmAction();
		}
		// If both a plain and an int confirm callback are stored, both fire, the plain one first.
		if (m_confirmActionWithInt != null)
		{
			m_confirmActionWithInt(m_confirmIntParam);
		}
	}

	public void GoToButton_OnClick()
	{
		if (m_guideAction != null)
		{
			// The guide callback always receives false from this button.
			m_guideAction(obj: false);
		}
	}

	public void Cancel_OnClick()
	{
		if (m_cancelAction != null)
		{
			m_cancelAction();
		}
	}

	public void BlackBackground_OnClick()
	{
		// Tapping the background hides the pop-up without running the cancel callback.
		Hide(true);
	}

	private void Awake()
	{
		// Each new instance replaces the static reference, so the most recently awakened pop-up is
		// the one Instance returns.
		m_instance = this;
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
