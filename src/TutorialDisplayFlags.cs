/// <summary>
/// Bit indexes of the player's tutorialDisplayFlag: a set bit (or a flag of 0) shows that
/// tutorial.
/// </summary>
public enum TutorialDisplayFlags
{
	FIRST_TUTORIAL,
	FIRST_BATTLE_TUTORIAL,
	UI_TUTORIAL,
	STORY
}
