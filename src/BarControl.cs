using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bar (life, energy) shown as the fill of an image, 0 to 1.
/// </summary>
public class BarControl : MonoBehaviour
{
	public Image m_bar;

	public void SetBarValue(float value)
	{
		if (m_bar != null) {
			m_bar.fillAmount = value;
		}
	}
}
