using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a short message over every screen for a while: the display text of a GameOPResultCode
/// (filled with the arguments) or a given text. A new
/// message replaces the one shown.
/// </summary>
public class TextAlertSystem : MonoBehaviour
{
	private static TextAlertSystem m_instance;
	public static TextAlertSystem Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = UI_PrefabLoader.Build(typeof(TextAlertSystem)) as TextAlertSystem;
				DontDestroyOnLoad(m_instance.gameObject);
			}
			return m_instance;
		}
	}

	public GameObject container;
	public Text txtMessage;

	public TextAlertMessageType messageType;
	private float m_remainTime;

	public void Show(GameOPResultCode resultCode, float showTime = 1.5f, params string[] args)
	{
		Show(TextAlertMessageType.Alert, resultCode.getDisplayString(args ?? new string[0]), showTime);
	}

	public void Show(TextAlertMessageType type, string text, float showTime = 1.5f)
	{
		messageType = type;
		txtMessage.text = text;
		m_remainTime = showTime;
		container.SetActive(true);
	}

	public void Hide()
	{
		m_remainTime = 0f;
		container.SetActive(false);
	}

	void Awake()
	{
		m_instance = this;
	}

	void Update()
	{
		if (m_remainTime <= 0f)
		{
			return;
		}
		m_remainTime -= Time.deltaTime;
		if (m_remainTime <= 0f)
		{
			Hide();
		}
	}

	void OnDestroy()
	{
		if (m_instance == this)
		{
			m_instance = null;
		}
	}
}
