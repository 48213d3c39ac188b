using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses copies of a prefab's component. allComponent holds every copy ever made, in use or
/// not, so it may be walked while copies are given back.
/// </summary>
[Serializable]
public class ComponentPool<T> where T : Component
{
	public T prefab;
	public Transform parentTransform;
	public List<T> allComponent = new List<T>();
	List<T> freeComponent = new List<T>();

	public T getOneComponent()
	{
		T component;
		if (freeComponent.Count > 0)
		{
			component = freeComponent[freeComponent.Count - 1];
			freeComponent.RemoveAt(freeComponent.Count - 1);
		}
		else
		{
			component = UnityEngine.Object.Instantiate(prefab, parentTransform);
			allComponent.Add(component);
		}
		component.gameObject.SetActive(true);
		return component;
	}

	public void destroyOneComponent(T component)
	{
		if (component == null || freeComponent.Contains(component)) return;
		component.gameObject.SetActive(false);
		freeComponent.Add(component);
	}
}
