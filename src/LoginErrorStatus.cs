/// <summary>
/// None is 0 and the default, followed by LoginFail at 1 and LoginTimeout at 2.
/// </summary>
public enum LoginErrorStatus
{
	None,
	LoginFail,
	LoginTimeout
}
