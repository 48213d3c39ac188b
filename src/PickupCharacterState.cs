/*
 * Five character states valued 0 to 4; Idle is first and so is the default.
 */
using UnityEngine;

public enum PickupCharacterState
{
	Idle,
	Walking,
	Trotting,
	Running,
	Jumping
}
