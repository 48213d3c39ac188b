using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PVPAutoSkillController : MonoBehaviour
{
	private static PVPAutoSkillController m_instance;
	public static PVPAutoSkillController Instance { get { return m_instance; } }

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
