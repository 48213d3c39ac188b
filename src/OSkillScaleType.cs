/// <summary>
/// Four scale references valued 0 to 3; ByGlobal is 0 and so is the default.
/// </summary>
public enum OSkillScaleType
{
	ByGlobal,
	ByCaster,
	ByParent,
	ByTarget
}
