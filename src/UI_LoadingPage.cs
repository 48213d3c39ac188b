using UnityEngine;

/// <summary>
/// The loading cover over every screen while the client waits on the server: show puts it up,
/// hide takes it down.
/// </summary>
public class UI_LoadingPage : MonoBehaviour
{
	private static UI_LoadingPage m_instance;
	public static UI_LoadingPage Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = UI_PrefabLoader.Build(typeof(UI_LoadingPage)) as UI_LoadingPage;
				DontDestroyOnLoad(m_instance.gameObject);
				m_instance.ActiveGameObject(false);
			}
			return m_instance;
		}
	}

	public GameObject container;

	void Awake()
	{
		m_instance = this;
	}

	void OnDestroy()
	{
		if (m_instance == this)
		{
			m_instance = null;
		}
	}

	public void show()
	{
		ActiveGameObject(true);
		container.SetActive(true);
	}

	public void hide()
	{
		container.SetActive(false);
	}

	public void ActiveGameObject(bool isActive)
	{
		gameObject.SetActive(isActive);
	}
}
