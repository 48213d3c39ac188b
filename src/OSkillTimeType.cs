/// <summary>
/// Four timing modes valued 0 to 3; ByStarting is first and so is the default.
/// </summary>
public enum OSkillTimeType
{
	ByStarting,
	ByTrigger,
	ByCollisionOnce,
	ByCollisionMultiple
}
