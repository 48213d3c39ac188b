using UnityEngine;

/// <summary>
/// Prefabs that several skill effects share (the land break).
/// </summary>
public class SkillCommonPrefabHandler : MonoBehaviour
{
	private static SkillCommonPrefabHandler m_instance;
	public static SkillCommonPrefabHandler Instance { get { return m_instance; } }

	public GameObject m_landBreakPrefab;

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
