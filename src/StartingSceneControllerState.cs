/// <summary>
/// States mostly spaced ten apart from 0 to 70, with StartingEvrevio at 5 and ErrorHandleing set
/// apart at 100.
/// </summary>
public enum StartingSceneControllerState
{
	Starting = 0,
	StartingEvrevio = 5,
	StartingDefaultData = 10,
	StartingLoadingUI = 20,
	startingDone = 30,
	GoingOfflineUI = 40,
	GoingOnlineUI = 50,
	OnlineServerLoginDone = 60,
	Done = 70,
	ErrorHandleing = 100
}
