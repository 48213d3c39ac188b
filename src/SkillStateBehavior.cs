using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs the unit's skill callbacks, in the order they were added, when its skill animation starts,
/// and tells it when the animation is over.
/// </summary>
public class SkillStateBehavior : StateMachineBehaviour
{
	public delegate void OnSkillTrigger();

	public List<OnSkillTrigger> m_onSkillTriggerList = new List<OnSkillTrigger>();
	public System.Action m_onSkillLeave;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		foreach (OnSkillTrigger trigger in m_onSkillTriggerList) {
			trigger();
		}
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (m_onSkillLeave != null) {
			m_onSkillLeave();
		}
	}
}
