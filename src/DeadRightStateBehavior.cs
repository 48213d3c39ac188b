using UnityEngine;

/// <summary>
/// The state of a unit's dead animation.
/// </summary>
public class DeadRightStateBehavior : StateMachineBehaviour
{
}
