/// <summary>
/// Six triggers valued 0 to 5; None is last, so the default 0 is OnAwake.
/// </summary>
public enum Trigger
{
	OnAwake,
	OnClick,
	OnInTransitionBegin,
	OnInTransitionEnd,
	OnEnable,
	None
}
