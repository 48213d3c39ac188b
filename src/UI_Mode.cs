/// <summary>
/// Two modes: Normal is 0 and the default, and Debugging is 1.
/// </summary>
public enum UI_Mode
{
	Normal,
	Debugging
}
