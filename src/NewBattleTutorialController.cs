using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NewBattleTutorialController : MonoBehaviour
{
	private static NewBattleTutorialController m_instance;
	public static NewBattleTutorialController Instance { get { return m_instance; } }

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
