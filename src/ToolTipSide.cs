/// <summary>
/// Six placements valued 0 to 5; Right is first and so is the default.
/// </summary>
public enum ToolTipSide
{
	Right,
	Left,
	Top,
	Bottom,
	CenterOfRect,
	CenterOfScreen
}
