/*
 * Scene identifiers numbered consecutively from zero to twelve, with StartingSceneNew as the
 * default.
 */
namespace Dorvimex.Game.Utilities
{
	public enum SceneName
	{
	    StartingSceneNew = 0,
	    SceneLoading = 1,
	    GameHall = 2,
	    Real_NormalFight = 3,
	    Temp_FakeData = 4,
	    FakeInGame = 5,
	    Temp_FakePVP = 6,
	    TutorialStartingScene = 7,
	    Temp_FakeFarQuest = 8,
	    Temp_FakeSummitPVP = 9,
	    SkillTest = 10,
	    CoopDisconnect = 11,
	    TimeOutDisconnect = 12,
	}
}
