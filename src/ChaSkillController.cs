using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A skill cut-in line (the caster's head and the skill's name) in one of the two groups (player,
/// opponent); it goes away after m_showTime seconds.
/// </summary>
public class ChaSkillController : MonoBehaviour
{
	public Image imgHead;
	public Text txtSkill;
	public float m_showTime = 1.5f;

	private int m_groupID;
	private float m_timer;

	public void Init(Sprite headIcon, string skillText, int groupID)
	{
		m_groupID = groupID;
		m_timer = 0;
		if (imgHead != null) {
			imgHead.sprite = headIcon;
			imgHead.gameObject.SetActive(headIcon != null);
		}
		if (txtSkill != null) {
			txtSkill.text = skillText;
		}
	}

	public int GetGroupID()
	{
		return m_groupID;
	}

	void Update()
	{
		m_timer += Time.deltaTime;
		if (m_timer >= m_showTime && IngameUIController.Instance != null) {
			IngameUIController.Instance.RemoveText(this);
		}
	}
}
