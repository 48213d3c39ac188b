using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers for lists of objects made at run time.
/// </summary>
public static class ListTool
{
	/// <summary>
	/// Destroys every object of the list and empties it; returns the same list (a new one for null).
	/// </summary>
	public static List<GameObject> resetList(List<GameObject> list)
	{
		if (list == null)
		{
			return new List<GameObject>();
		}
		foreach (var obj in list)
		{
			if (obj != null)
			{
				Object.Destroy(obj);
			}
		}
		list.Clear();
		return list;
	}
}
