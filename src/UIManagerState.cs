/// <summary>
/// NotActive is 0, so an uninitialised manager state reads as NotActive.
/// </summary>
public enum UIManagerState
{
	NotActive,
	LoadingAssetBundle,
	LoadingData,
	LoadingStartUI,
	AvoidTutorial,
	Done
}
