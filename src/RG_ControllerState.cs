/// <summary>
/// Five controller states valued 0 to 4; NotInit is 0 and so is the default.
/// </summary>
public enum RG_ControllerState
{
	NotInit,
	Working,
	Pause,
	WaitingFalling,
	Fever
}
