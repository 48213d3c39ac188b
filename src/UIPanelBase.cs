using UnityEngine;

/// <summary>
/// Sub-panel of a UIManager screen: Show runs OnShow and then activates the object; Hide does the
/// reverse.
/// </summary>
public class UIPanelBase : MonoBehaviour
{
	/// <summary>
	/// The screen this panel sits under.
	/// </summary>
	protected UIManager UIManagerInstance
	{
		get
		{
			for (Transform parent = transform; parent != null; parent = parent.parent)
			{
				UIManager manager = parent.GetComponent<UIManager>();
				if (manager != null)
				{
					return manager;
				}
			}
			return null;
		}
	}

	public virtual void Initialize()
	{
	}

	protected virtual void OnShow()
	{
	}

	protected virtual void OnHide()
	{
	}

	public virtual void Show()
	{
		OnShow();
		gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		OnHide();
		gameObject.SetActive(false);
	}
}
