/// <summary>
/// Two sources: FromGameObject, which is 0 and the default, or FromString, which is 1.
/// </summary>
public enum OSkillSourceType
{
	FromGameObject,
	FromString
}
