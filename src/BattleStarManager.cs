using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleStarManager : MonoBehaviour
{
	private static BattleStarManager m_instance;
	public static BattleStarManager Instance { get { return m_instance; } }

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
