/*
 * Shows a banner for one operation, with an optional timer and reminder badge, and forwards clicks
 * with the button itself. A pic starting with "http" is loaded from the web through the shared
 * coroutine runner, and anything else is loaded as a local sprite; both read picPath.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.XOperation;

public class SpecialGiftButton : MonoBehaviour
{
	private Action<SpecialGiftButton> onClickCallback;

	private XOperationBase xopBase;

	public Image bannerImage;

	public GameObject reminder;

	public UI_XOperation_Timer timer;

	public XOperationBase XOPBase => xopBase;

	public void SetXopData(XOperationBase xopBase, Action<SpecialGiftButton> onClickCallback)
	{
		this.xopBase = xopBase;
		this.onClickCallback = onClickCallback;
		if (xopBase.pic.StartsWith("http"))
		{
			ImageLoader.loadImageFromWWW(CoroutineRunner.Instance, bannerImage, xopBase.picPath);
		}
		else
		{
			bannerImage.sprite = ImageLoader.LoadOtherPic(xopBase.picPath);
		}
		if (timer != null)
		{
			timer.setData(xopBase);
		}
		refreshReminder();
	}

	public void onClick()
	{
		// Marks the operation's state first, so the reminder refresh after it sees the new state.
		DataManager.Instance.modifyXopState(xopBase.ID, true);
		refreshReminder();
		if (onClickCallback != null)
		{
			onClickCallback(this);
		}
	}

	public void refreshReminder()
	{
		if (!(reminder == null))
		{
			bool reminderStatus = XDataHelper.getReminderStatus(xopBase);
			reminder.gameObject.SetActive(reminderStatus);
		}
	}
}
