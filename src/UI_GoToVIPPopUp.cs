/*
 * Reusable popup that shows a given title and text and runs optional confirm or cancel actions.
 * Neither button handler hides the panel, so closing is left to the supplied actions, and a click
 * on the dark background counts as cancel. Instance is set in Awake and cleared in OnDestroy; when
 * it is unset, it is looked up through the main UI manager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UI_GoToVIPPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
	public Action confirmCallback;

	public Action cancelCallback;

	public Text txtTitle;

	public Text txtContent;

	private static UI_GoToVIPPopUp m_instance;

	void IBlackGroundOnClick.BlackBackground_OnClick()
	{
		OnClick_cancel();
	}

	public static UI_GoToVIPPopUp Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GoToVIPPopUp>();
			}
			return m_instance;
		}
	}

	public override void Initialize()
	{
		base.Initialize();
	}

	/// <summary>
	/// Each call replaces both actions, so any omitted action becomes null and its button does
	/// nothing.
	/// </summary>
	public void Show(string title, string content, Action confirmCallback = null, Action cancelCallback = null)
	{
		this.confirmCallback = confirmCallback;
		this.cancelCallback = cancelCallback;
		txtTitle.text = title;
		txtContent.text = content;
		base.Show(true);
	}

	protected override void OnShow()
	{
		base.OnShow();
		RenewData();
	}

	public override void RenewData()
	{
		base.RenewData();
	}

	protected override void OnHide()
	{
		base.OnHide();
	}

	public void OnClick_cancel()
	{
		if (cancelCallback != null)
		{
			cancelCallback();
		}
	}

	public void OnClick_confirm()
	{
		if (confirmCallback != null)
		{
			confirmCallback();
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

	private void Start()
	{
	}

	private void Update()
	{
	}
}
