using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameplayPrefabHandler : MonoBehaviour
{
	private static GameplayPrefabHandler m_instance;
	public static GameplayPrefabHandler Instance { get { return m_instance; } }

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
}
