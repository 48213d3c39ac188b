using UnityEngine;

/// <summary>
/// One kind of content that NewToolTip shows; each kind fills its own texts from what it is given.
/// </summary>
public abstract class NewToolTipContent : MonoBehaviour
{
	protected bool isInit;
}
