using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PSkillController : MonoBehaviour
{
	private static PSkillController m_instance;
	public static PSkillController Instance { get { return m_instance; } }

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
