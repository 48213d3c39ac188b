using UnityEngine;

/// <summary>
/// Tells the unit when its attack animation is over.
/// </summary>
public class AttackRightStateBehavior : StateMachineBehaviour
{
	public System.Action m_onAtkEnd;

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (m_onAtkEnd != null) {
			m_onAtkEnd();
		}
	}
}
