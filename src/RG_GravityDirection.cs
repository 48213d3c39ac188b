/// <summary>
/// Uses the same two-digit codes as RG_GemDirection; NoData is -1, and 0 matches no member.
/// </summary>
public enum RG_GravityDirection
{
	NoData = -1,
	Middle = 22,
	Up = 23,
	Down = 21,
	Left = 12,
	Right = 32
}
