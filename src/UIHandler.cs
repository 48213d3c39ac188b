using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Makes UI objects under the container of their kind (the battlefield's bars and texts, ...).
/// </summary>
public class UIHandler : MonoBehaviour
{
	public enum ContainerType
	{
		BATTLEFIELD
	}

	private static UIHandler m_instance;
	public static UIHandler Instance { get { return m_instance; } }

	public Transform m_battlefieldContainer;

	void Awake()
	{
		m_instance = this;
	}

	void OnDestroy()
	{
		if (m_instance == this) {
			m_instance = null;
		}
	}

	public GameObject CreateUI(GameObject prefab, ContainerType type)
	{
		GameObject ui = Instantiate(prefab) as GameObject;
		Transform container = (m_battlefieldContainer != null) ? m_battlefieldContainer : transform;
		ui.transform.SetParent(container, false);
		return ui;
	}
}
