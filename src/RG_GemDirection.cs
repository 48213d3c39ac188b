/// <summary>
/// The tens digit 1, 2, 3 means left, middle, right, and the units digit 1, 2, 3 means down,
/// middle, up; for example, RightUp is 33.
/// </summary>
public enum RG_GemDirection
{
	NotNeighbor = -1,
	Middle = 22,
	Up = 23,
	Down = 21,
	Left = 12,
	Right = 32,
	LeftUp = 13,
	LeftDown = 11,
	RightUp = 33,
	RightDown = 31
}
