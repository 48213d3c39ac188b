/// <summary>
/// Three states in order NotStart, WatingCheck, Created; NotStart is the default 0.
/// </summary>
public enum OSkillPrefabState
{
	NotStart,
	WatingCheck,
	Created
}
