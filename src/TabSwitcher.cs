using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of tab buttons of which one is active at a time.
/// </summary>
public class TabSwitcher : MonoBehaviour
{
	public List<TabButton> ButtonList = new List<TabButton>();

	/// <summary>
	/// Makes the button at the index the only active one and runs its click; an index out of
	/// range leaves the tabs as they are.
	/// </summary>
	public void ActiveButton(int index)
	{
		if (index < 0 || index >= ButtonList.Count)
		{
			return;
		}
		for (int i = 0; i < ButtonList.Count; i++)
		{
			if (i != index)
			{
				ButtonList[i].ChangeToInActive();
			}
		}
		ButtonList[index].ChangeToActive();
		ButtonList[index].Click();
	}
}
