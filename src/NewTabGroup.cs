using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of tabs of which the one clicked last is active; each click hands the tab's parameter
/// to the callback given at init.
/// </summary>
public class NewTabGroup : MonoBehaviour
{
	public List<NewTabButton> tabButtons = new List<NewTabButton>();

	private Action<string> m_onClickTab;

	public void init(Action<string> onClickTab)
	{
		m_onClickTab = onClickTab;
		foreach (NewTabButton tabButton in tabButtons)
		{
			tabButton.group = this;
			tabButton.setActive(false);
		}
	}

	public void select(NewTabButton selected)
	{
		foreach (NewTabButton tabButton in tabButtons)
		{
			tabButton.setActive(tabButton == selected);
		}
		if (m_onClickTab != null)
		{
			m_onClickTab(selected.parameter);
		}
	}
}
