/// <summary>
/// Twelve positioning modes valued 0 to 11; ByCaster comes first and so is the default.
/// </summary>
public enum OSkillPositionType
{
	ByCaster,
	ByCasterMiddle,
	ByCasterTop,
	ByCasterHalfWidth,
	ByParent,
	ByTarget,
	ByGlobal,
	ByOpponentFirstOrOffset,
	ByOpponentMedianOrOffset,
	ByCamera,
	ByTargetOrOffset,
	ByTargetUnit
}
