/// <summary>
/// Where a far quest enemy, chest or wave stands for the player: passed, the one to take now, or
/// not reached yet.
/// </summary>
public enum FarQuestStatus
{
	Clear,
	Current,
	NotCurrent
}
