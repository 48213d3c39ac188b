using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Makes the battle's one-off effects under one container, so they can all be cleared at once.
/// </summary>
public class FXHandler : MonoBehaviour
{
	private static FXHandler m_instance;
	public static FXHandler Instance { get { return m_instance; } }

	private List<GameObject> m_fxList = new List<GameObject>();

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

	public GameObject CreateFX(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		GameObject fx = Instantiate(prefab, position, rotation) as GameObject;
		fx.transform.SetParent(transform, true);
		m_fxList.RemoveAll(f => f == null);
		m_fxList.Add(fx);
		return fx;
	}

	public void destroyAllFx()
	{
		foreach (GameObject fx in m_fxList) {
			if (fx != null) {
				Destroy(fx);
			}
		}
		m_fxList.Clear();
	}
}
