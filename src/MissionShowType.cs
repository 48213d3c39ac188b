/// <summary>
/// Two show types: Achievement is 0 and the default, and Daily is 1.
/// </summary>
public enum MissionShowType
{
	Achievement,
	Daily
}
