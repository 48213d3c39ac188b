using UnityEngine;

/// <summary>
/// Zooms the battle camera smoothly to a size relative to the one it started with.
/// </summary>
[RequireComponent(typeof(Camera))]
public class IngameCameraSizeAdjust : MonoBehaviour
{
	public float m_speed = 2f;

	private float m_originSize;
	private float m_targetRelativeSize = 1f;
	private float m_nowRelativeSize = 1f;

	void Awake()
	{
		m_originSize = GetComponent<Camera>().orthographicSize;
	}

	void Update()
	{
		float step = m_speed * Time.deltaTime;
		m_nowRelativeSize = (Mathf.Abs(m_targetRelativeSize - m_nowRelativeSize) <= step) ? m_targetRelativeSize : m_nowRelativeSize + ((m_targetRelativeSize > m_nowRelativeSize) ? step : -step);
		GetComponent<Camera>().orthographicSize = m_originSize * m_nowRelativeSize;
	}

	public void SetTargetSize(float relativeSize)
	{
		m_targetRelativeSize = relativeSize;
	}

	public float GetNowRelativeSize()
	{
		return m_nowRelativeSize;
	}
}
