/// <summary>
/// Eight transitions between RG_GemState values, each named from-state To to-state, valued 0 to 7.
/// </summary>
public enum RG_GemTransition
{
	Disappear_To_Creating,
	Creating_To_Falling,
	Falling_To_Idle,
	Idle_To_Falling,
	Idle_To_Selected,
	Selected_To_Idle,
	IdleSelected_To_Destroying,
	Detroying_To_Disappear
}
