/// <summary>
/// Two damage replacement sources: FromValue, which is 0 and the default, or FromParams.
/// </summary>
public enum OSkillDamageReplaceType
{
	FromValue,
	FromParams
}
