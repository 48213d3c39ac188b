/// <summary>
/// Three effect targets valued 0 to 2; None is first and so is the default.
/// </summary>
public enum PSkillEffectTarget
{
	None,
	MaxmiumArea,
	OnTarget
}
