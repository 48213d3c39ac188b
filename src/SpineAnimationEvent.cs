using UnityEngine;

/// <summary>
/// Receives the events of a Spine model's animations (attack on and off, by attack index, skill
/// cast) and passes them to whoever listens.
/// </summary>
public class SpineAnimationEvent : MonoBehaviour
{
	public System.Action m_attackOn;
	public System.Action m_attackOff;
	public System.Action<int> m_indexAttackOn;
	public System.Action<int> m_indexAttackOff;
	public System.Action m_onSkillCast;

	public void AttackOn()
	{
		if (m_attackOn != null) {
			m_attackOn();
		}
	}

	public void AttackOff()
	{
		if (m_attackOff != null) {
			m_attackOff();
		}
	}

	public void IndexAttackOn(int index)
	{
		if (m_indexAttackOn != null) {
			m_indexAttackOn(index);
		}
	}

	public void IndexAttackOff(int index)
	{
		if (m_indexAttackOff != null) {
			m_indexAttackOff(index);
		}
	}

	public void SkillCast()
	{
		if (m_onSkillCast != null) {
			m_onSkillCast();
		}
	}
}
