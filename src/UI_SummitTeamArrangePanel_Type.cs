/// <summary>
/// Two panel types; DefenceTeam is 0 and so is the default.
/// </summary>
public enum UI_SummitTeamArrangePanel_Type
{
	DefenceTeam,
	AttackEnemy
}
