/// <summary>
/// Eight display parts valued 0 to 7; HeroPic is first and so is the default.
/// </summary>
public enum RealHeroObjectDisplayType
{
	HeroPic,
	HeroFrame,
	Level,
	Star,
	ElementType,
	SummitTeamSelection,
	NormalSelection,
	AwakenSign
}
