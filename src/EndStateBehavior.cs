using UnityEngine;

/// <summary>
/// Put on an animator's end state: entering it calls back whoever waits for the animation to end.
/// </summary>
public class EndStateBehavior : StateMachineBehaviour
{
	public delegate void OnEnd();

	public OnEnd m_onEnd;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (m_onEnd != null)
		{
			m_onEnd();
		}
	}
}
