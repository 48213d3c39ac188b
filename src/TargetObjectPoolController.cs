using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TargetObjectPoolController : MonoBehaviour
{
	private static TargetObjectPoolController m_instance;
	public static TargetObjectPoolController Instance { get { return m_instance; } }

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
