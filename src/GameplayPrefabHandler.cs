using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The prefabs a battle scene is set up with (bars, texts, shadow, cut-ins, test enemies, preloaded
/// skills), and the loading of character and boss cut-in prefabs from their bundles.
/// </summary>
public class GameplayPrefabHandler : MonoBehaviour
{
	[System.Serializable]
	public class EnemyPrefab
	{
		public GameObject model;
	}

	private static GameplayPrefabHandler m_instance;
	public static GameplayPrefabHandler Instance { get { return m_instance; } }

	public GameObject m_hpBarPreFab;
	public GameObject m_buffTextPrefab;
	public GameObject m_DamageNumberPrefab;
	public GameObject m_shadowPrefab;
	public GameObject m_ultimateCutInPrefab;
	public LittleCubeController littleCubePrefab;
	public GameObject RealPVP_NoDamage_AllyParticle;
	public GameObject RealPVP_NoDamage_EnemyParticle;
	public EnemyPrefab[] m_enemyPrefabs = new EnemyPrefab[0];
	public List<GameObject> m_preloadPrefabs = new List<GameObject>();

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

	/// <summary>
	/// The preloaded prefab of that name, or null.
	/// </summary>
	public GameObject GetPreloadPrefab(string prefabName)
	{
		return m_preloadPrefabs.Find(p => p != null && p.name == prefabName);
	}

	/// <summary>
	/// A character's prefab: preloaded, else from the character's bundle (named after it).
	/// </summary>
	public static GameObject getCharacterPrefab(string characterName)
	{
		if (m_instance != null) {
			GameObject preload = m_instance.GetPreloadPrefab(characterName);
			if (preload != null) {
				return preload;
			}
		}
		return DorvimexAssetBundleReader.LoadAsset<GameObject>("_Character_", "Assets/Media/Ingame/Character/" + characterName + "/{0}.prefab", characterName + ".unity3d");
	}

	public static GameObject getBossCutInEffect(string prefabName)
	{
		if (m_instance != null) {
			GameObject preload = m_instance.GetPreloadPrefab(prefabName);
			if (preload != null) {
				return preload;
			}
		}
		return DorvimexAssetBundleReader.LoadAsset<GameObject>(prefabName, "Assets/Media/Ingame/BossCutIn/{0}.prefab", "BossCutIn.unity3d");
	}
}
