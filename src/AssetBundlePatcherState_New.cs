/// <summary>
/// Steps of DorvimexAssetBundlePatcher_New in the order they run. Every error state sorts below
/// NotActive; NotExcute is the same state as NotActive, the one the patcher waits in for init.
/// </summary>
public enum AssetBundlePatcherState_New
{
	ERROR_NonExist = -12,
	ERROR_GetAssetBundleList = -11,
	ERROR_GetExcelDetail = -10,
	ERROR_DownLoadExcel = -9,
	ERROR_OutOfTime = -8,
	ERROR_ServerList = -7,
	ERROR_Announcement = -6,
	ERROR_GameVersionMajor = -5,
	ERROR_GameVersionData = -4,
	ERROR_ABVersion = -3,
	ERROR_AssetBundle = -2,
	NotActive = 0,
	NotExcute = NotActive,
	Start = 1,
	LocalDataLoaded = 2,
	AnnouncementLoading = 3,
	AnnouncementLoaded = 4,
	GameVersionDataLoading = 5,
	GameVersionDataLoaded = 6,
	ABVersionDataLoading = 7,
	ABVersionDataLoaded = 8,
	ExcelDataLoading = 9,
	ExcelDataLoaded = 10,
	ExcelDataParsing = 11,
	AssetBundleStartLoading = 12,
	ServerListLoading = 13,
	ServerListLoaded = 14,
	AssetBundleLoading = 15,
	AssetBundleLoadingDoneOne = 16,
	AssetBundleLoaded = 17,
	Done = 18
}
