using UnityEngine;

/// <summary>
/// Puts the battle background under this object. Backgrounds ship in bundles of a hundred ids,
/// "bg" plus the id divided by 100 in three digits (812 is in bg008), the same bundles the scene
/// change loads before the battle.
/// </summary>
public class BackgroundManager : MonoBehaviour
{
    private const string BACKGROUND_PATH = "Assets/Media/Ingame/Background/{0}.prefab";

    private static BackgroundManager m_instance;
    public static BackgroundManager Instance
    {
        get { return m_instance; }
    }

    private GameObject m_background;

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    /// <summary>
    /// Removes a background put here before, so the scene's own background shows.
    /// </summary>
    public void Init()
    {
        if (m_background != null)
        {
            Destroy(m_background);
            m_background = null;
        }
    }

    /// <summary>
    /// Shows the background of the given id. When its bundle holds none, the scene's own
    /// background stays.
    /// </summary>
    public void Init(int backgroundId)
    {
        Init();

        string abName = "bg" + (backgroundId / 100).ToString("000") + ".unity3d";
        GameObject prefab = DorvimexAssetBundleReader.LoadAsset<GameObject>(backgroundId.ToString(), BACKGROUND_PATH, abName);
        if (prefab == null)
        {
            return;
        }

        m_background = Instantiate(prefab) as GameObject;
        m_background.transform.SetParent(this.transform, false);
    }
}
