using UnityEngine;

/// <summary>
/// Makes the content objects the older tooltip shows, by their names.
/// </summary>
public static class ToolTipContent
{
	public static GameObject LoadContent(ToolTipContentName contentName)
	{
		return UI_PrefabLoader.Load(contentName.ToString(), ToolTip.Instance.gameObject, typeof(ToolTip));
	}
}
