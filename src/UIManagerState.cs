/// <summary>
/// Nothing is 0, so an uninitialised manager state reads as Nothing. Every state before
/// ScreenLoaded, AvoidTutorial included, holds the tutorial checks back.
/// </summary>
public enum UIManagerState
{
	Nothing,
	NotActive,
	LoadingAssetBundle,
	LoadingData,
	LoadingStartUI,
	AvoidTutorial,
	ScreenLoaded,
	Done
}
