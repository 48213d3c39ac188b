using UnityEngine;

/// <summary>
/// Marks while the unit's animator is in its idle or walk state.
/// </summary>
public class IdleWalkStateBehavior : StateMachineBehaviour
{
	private bool m_isIdleOrWalk = true;

	public bool IsIdleOrWalk {
		get { return m_isIdleOrWalk; }
	}

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		m_isIdleOrWalk = true;
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		m_isIdleOrWalk = false;
	}
}
