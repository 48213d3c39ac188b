/// <summary>
/// The kind of fight a team is arranged for; each kind keeps its own team (HeroTeamType).
/// </summary>
public enum BattleType
{
	PVE_Normal,
	PVE_Elite,
	PVP,
	PVP_TeamArrange,
	RealPVP,
	FarQuest_Normal,
	GoldOrExp,
	WeekDay
}
