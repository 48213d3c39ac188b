using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FXHandler : MonoBehaviour
{
	private static FXHandler m_instance;
	public static FXHandler Instance { get { return m_instance; } }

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
