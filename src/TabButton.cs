using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One tab of a TabSwitcher: a click makes it the active tab and hands its Parameter (the tab's
/// name) to OnClickAction.
/// </summary>
public class TabButton : MonoBehaviour
{
	public delegate void OnClick<T>(T parameter);

	public string Parameter;
	public Text content;
	public TabSwitcher Tab_Switcher;
	/// <summary>
	/// Shown while the tab is active, the other while it is not.
	/// </summary>
	public GameObject activeState;
	public GameObject inActiveState;

	public OnClick<string> OnClickAction;

	public bool IsActive { get; private set; }

	public void Button_OnClick()
	{
		if (Tab_Switcher != null)
		{
			Tab_Switcher.ActiveButton(Tab_Switcher.ButtonList.IndexOf(this));
		}
		else
		{
			ChangeToActive();
			Click();
		}
	}

	public void Click()
	{
		if (OnClickAction != null)
		{
			OnClickAction(Parameter);
		}
	}

	public void ChangeToActive()
	{
		setState(true);
	}

	public void ChangeToInActive()
	{
		setState(false);
	}

	private void setState(bool isActive)
	{
		IsActive = isActive;
		if (activeState != null)
		{
			activeState.SetActive(isActive);
		}
		if (inActiveState != null)
		{
			inActiveState.SetActive(!isActive);
		}
	}
}
