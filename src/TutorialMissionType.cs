/// <summary>
/// A single member, TutorialMission, which is 0 and so is the default.
/// </summary>
public enum TutorialMissionType
{
	TutorialMission
}
