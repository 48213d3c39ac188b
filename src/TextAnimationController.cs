using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A number text that counts from the value set before to the value set now over countTime, moved
/// on by its owner's SyncUpdate.
/// </summary>
public class TextAnimationController : MonoBehaviour
{
	public Text text;
	public float countTime = 1f;

	private float m_fromValue;
	private float m_toValue;
	private float m_time;

	public void setTextValue(float value)
	{
		m_fromValue = m_toValue;
		m_toValue = value;
		m_time = 0f;
		show(m_fromValue);
	}

	public void SyncUpdate(float deltaTime)
	{
		if (m_time >= countTime)
		{
			return;
		}
		m_time += deltaTime;
		show(Mathf.Lerp(m_fromValue, m_toValue, m_time / countTime));
	}

	private void show(float value)
	{
		text.text = Mathf.RoundToInt(value).ToString();
	}
}
