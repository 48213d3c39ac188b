using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;

/// <summary>
/// The life bar above a unit: the element icon, in coop the owner's name and pointer, and the emote
/// stamps its player sends, shown one at a time.
/// </summary>
public class HPBarControl : BarControl
{
	public Image m_elementIcon;
	public GameObject m_coopPointer;
	public Text m_playerName;
	public Image m_stampImage;

	private Queue<string> stampQueue = new Queue<string>();

	public void SetElementIcon(ElementType elementType)
	{
		if (m_elementIcon != null) {
			m_elementIcon.sprite = ImageLoader.LoadHeroAttributeIcon(elementType);
		}
	}

	public void SetCoopPointerActive(bool active)
	{
		if (m_coopPointer != null) {
			m_coopPointer.SetActive(active);
		}
	}

	public void SetPlayerName(string playerName)
	{
		if (m_playerName != null) {
			m_playerName.text = playerName;
		}
	}

	public void ShowStamp(string stampName)
	{
		stampQueue.Enqueue(stampName);
	}

	void Update()
	{
		if (m_stampImage != null && stampQueue.Count > 0 && !m_stampImage.gameObject.activeSelf) {
			m_stampImage.sprite = ImageLoader.LoadEmoteStamp(stampQueue.Dequeue());
			m_stampImage.gameObject.SetActive(true);
		}
	}
}
