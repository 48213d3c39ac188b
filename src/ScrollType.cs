/// <summary>
/// Two scroll axes: Horizontal, which is 0 and the default, and Vertical, which is 1.
/// </summary>
public enum ScrollType
{
	Horizontal,
	Vertical
}
