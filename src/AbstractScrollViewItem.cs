using UnityEngine;

/// <summary>
/// One item of a scroll view that shows one entry of data of type T.
/// </summary>
public abstract class AbstractScrollViewItem<T> : MonoBehaviour
{
	public abstract void initialize();

	public abstract void setData(T tData);
}
