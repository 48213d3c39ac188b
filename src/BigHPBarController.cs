using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The boss's life bar at the top of the screen: its name, its life as text, and how many bars of
/// life it has in all.
/// </summary>
public class BigHPBarController : HPBarControl
{
	public Text m_bossName;
	public Text m_hpText;
	public Text m_countText;

	public void SetBossName(string bossName)
	{
		if (m_bossName != null) {
			m_bossName.text = bossName;
		}
	}

	public void SetHPText(string hpText)
	{
		if (m_hpText != null) {
			m_hpText.text = hpText;
		}
	}

	public void SetFullCount(int count)
	{
		if (m_countText != null) {
			m_countText.text = "x" + count.ToString();
		}
	}
}
