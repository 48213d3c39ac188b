/// <summary>
/// Which battle camp is the local player's.
/// </summary>
public static class TeamType
{
	public static BattleUnitController.UnitCamp GetPlayer {
		get { return BattleUnitController.UnitCamp.PLAYER; }
	}
}
