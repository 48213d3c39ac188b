/*
 * Holds two gift popups. The hint popup asks the main page to recheck its gift area when shown,
 * and hides itself without a closing animation once its animator reaches the end state. The
 * show-up popup displays the newest gift's target item from chat data, or hides the icon when
 * there is none. It closes after showTime seconds on screen, and its go-to button opens the gift
 * operations popup.
 */
using UnityEngine;
using Dorvimex.Game.Entity;

public class UI_WeightedGiftHintPopUp : MultiUIPopUpPanel
{
	private static UI_WeightedGiftHintPopUp m_instance;

	public static UI_WeightedGiftHintPopUp Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_WeightedGiftHintPopUp>();
			}
			return m_instance;
		}
	}

	private void Awake()
	{
		m_instance = this;
	}

	protected override void OnShow()
	{
		UI_MainPagePanel.Instance.CheckGiftArea();
		EndStateBehavior behaviour = AnimationControl.GetBehaviour<EndStateBehavior>();
		// Assigning replaces any earlier end handler on the behaviour, so only this popup's
		// handler is called.
		behaviour.m_onEnd = new EndStateBehavior.OnEnd(OnAnimationEnd);
		base.OnShow();
	}

	private void OnDestroy()
	{
		m_instance = null;
	}

	private void OnAnimationEnd()
	{
		Hide(false);
	}
}
public class UI_WeightedGiftShowUpPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
	public ItemObject itemObj;

	private static UI_WeightedGiftShowUpPopUp m_instance;

	private float duringTime;

	public float showTime = 5f;

	public static UI_WeightedGiftShowUpPopUp Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_WeightedGiftShowUpPopUp>();
			}
			return m_instance;
		}
	}

	public override void Show(bool playAnimation = true)
	{
		if (DataManager.Instance.chatData.newestGift != null)
		{
			itemObj.gameObject.SetActive(true);
			itemObj.setItem(new ItemDBEntity(DataManager.Instance.chatData.newestGift.targetItem.itemId, 0, 0f));
		}
		else
		{
			itemObj.gameObject.SetActive(false);
		}
		base.Show(playAnimation);
	}

	public void BlackBackground_OnClick()
	{
		Hide();
	}

	private void Awake()
	{
		m_instance = this;
	}

	private void OnDestroy()
	{
		m_instance = null;
	}

	public void OnGoToButtonClick()
	{
		UI_XOP_Popup.Instance.Show(XOP_PopupType.Gift);
		Hide(false);
	}

	private void Update()
	{
		if (!m_isShow)
		{
			return;
		}
		// Time accumulates only while the popup is shown. It resets when it reaches showTime (5 s
		// by default), which then hides the popup with animation.
		duringTime += Time.deltaTime;
		if (duringTime >= showTime)
		{
			duringTime = 0f;
			Hide();
		}
	}
}
