/// <summary>
/// What the button of an awakening tier does when pressed.
/// </summary>
public enum ButtonCondition
{
	None,
	Unlock,
	LevelUp,
	RankUp,
	ShowModel
}
