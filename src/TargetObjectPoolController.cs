using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// While the player links gems, marks the units the linked hero's skill would hit, with markers
/// taken from a pool (one kind for the gem skill, one for the ultimate).
/// </summary>
public class TargetObjectPoolController : MonoBehaviour
{
	private static TargetObjectPoolController m_instance;
	public static TargetObjectPoolController Instance { get { return m_instance; } }

	public GameObject targetPrefab;
	public GameObject ultimateTargetPrefab;

	private List<GameObject> m_targets = new List<GameObject>();
	private List<GameObject> m_ultimateTargets = new List<GameObject>();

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

	public void init()
	{
		ClearTargets();
	}

	public void ShowTargets(FullOSkill skill, BattleUnitController actor, bool isUltimate, OSkillInput skillInput)
	{
		ClearTargets();
		if (skill == null) {
			return;
		}
		List<GameObject> pool = isUltimate ? m_ultimateTargets : m_targets;
		GameObject prefab = isUltimate ? ultimateTargetPrefab : targetPrefab;
		int index = 0;
		foreach (BattleUnitController target in skill.getTargets(actor)) {
			if (index >= pool.Count) {
				if (prefab == null) {
					return;
				}
				GameObject marker = Instantiate(prefab) as GameObject;
				marker.transform.SetParent(transform, true);
				pool.Add(marker);
			}
			pool[index].transform.position = target.m_topPoint.position;
			pool[index].SetActive(true);
			index++;
		}
	}

	public void ClearTargets()
	{
		foreach (GameObject marker in m_targets) {
			marker.SetActive(false);
		}
		foreach (GameObject marker in m_ultimateTargets) {
			marker.SetActive(false);
		}
	}
}
