using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillCommonPrefabHandler : MonoBehaviour
{
	private static SkillCommonPrefabHandler m_instance;
	public static SkillCommonPrefabHandler Instance { get { return m_instance; } }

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
