using UnityEngine;

/// <summary>
/// Tells its owner when an animation (a pop-up's, a warning's) reaches its end state.
/// </summary>
public class EndStateBehavior : StateMachineBehaviour
{
	public delegate void OnEnd();

	public OnEnd m_onEnd;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (m_onEnd != null) {
			m_onEnd();
		}
	}
}
