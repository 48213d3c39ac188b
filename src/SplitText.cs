using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A text whose letters appear one after another, charactersPerSecond of them each second, moved
/// on by its owner's SyncUpdate; a new text starts again from none.
/// </summary>
public class SplitText : MonoBehaviour
{
	public Text text;
	public float charactersPerSecond = 30f;

	private string m_fullText = string.Empty;
	private float m_shownCount;

	public void SyncUpdate(float deltaTime)
	{
		if (text.text != m_fullText.Substring(0, Mathf.Min((int)m_shownCount, m_fullText.Length)))
		{
			m_fullText = text.text;
			m_shownCount = 0f;
		}
		if (m_shownCount >= m_fullText.Length)
		{
			return;
		}
		m_shownCount += charactersPerSecond * deltaTime;
		text.text = m_fullText.Substring(0, Mathf.Min((int)m_shownCount, m_fullText.Length));
	}
}
