using UnityEngine;

/// <summary>
/// One tab of a NewTabGroup, carrying the parameter its group hands on when it is clicked.
/// </summary>
public class NewTabButton : MonoBehaviour
{
	public string parameter;
	public GameObject activeState;
	public GameObject inActiveState;

	[HideInInspector]
	public NewTabGroup group;

	public void OnClick()
	{
		if (group != null)
		{
			group.select(this);
		}
	}

	public void setActive(bool isActive)
	{
		activeState.SetActive(isActive);
		inActiveState.SetActive(!isActive);
	}
}
