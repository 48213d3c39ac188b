/// <summary>
/// A tutorial board cell as the table gives it: which gem it holds and whether it may be tapped.
/// </summary>
public enum BattleTutorialGemType
{
	None,
	SelectTrue_Normal,
	SelectFalse_Normal,
	SelectTrue_Ultimate,
	SelectFalse_Ultimate
}
