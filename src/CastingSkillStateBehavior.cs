using UnityEngine;

/// <summary>
/// Tells the unit when its casting animation starts and ends.
/// </summary>
public class CastingSkillStateBehavior : StateMachineBehaviour
{
	public System.Action m_onCastingSkillTrigger;
	public System.Action m_onCastingSkillLeave;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (m_onCastingSkillTrigger != null) {
			m_onCastingSkillTrigger();
		}
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (m_onCastingSkillLeave != null) {
			m_onCastingSkillLeave();
		}
	}
}
