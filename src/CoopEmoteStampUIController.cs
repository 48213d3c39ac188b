using UnityEngine;

/// <summary>
/// The emote stamp buttons of a coop fight; shown once the fight has begun.
/// </summary>
public class CoopEmoteStampUIController : MonoBehaviour
{
	private static CoopEmoteStampUIController m_instance;
	public static CoopEmoteStampUIController Instance { get { return m_instance; } }

	public GameObject stampPanel;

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

	public void Init()
	{
		if (stampPanel != null) {
			stampPanel.SetActive(true);
		}
	}
}
