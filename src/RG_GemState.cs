/// <summary>
/// Six gem states valued 0 to 5; Disappear is first and so is the default.
/// </summary>
public enum RG_GemState
{
	Disappear,
	Idle,
	Selected,
	Falling,
	Destroying,
	Creating
}
