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
			return GetComponentInParent<UIManager>();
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
