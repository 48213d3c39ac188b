/// <summary>
/// Seven transitions, each named from-state To to-state, valued 0 to 6.
/// </summary>
public enum RG_ControllerTransitionType
{
	NotInit_To_Working,
	Working_To_Pause,
	Pause_To_Working,
	Working_To_WaitingFalling,
	WaitingFalling_To_Working,
	WorkOrFalling_To_Fever,
	Fever_To_Working
}
