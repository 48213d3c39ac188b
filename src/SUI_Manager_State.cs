/// <summary>
/// Eleven states valued 0 to 10; the error states come first, so HandlingError is the default.
/// </summary>
public enum SUI_Manager_State
{
	HandlingError,
	ERROR_Appear,
	Starting,
	LoadingPanel,
	EvrevioLogin,
	LoginPanelPrepare,
	LoginPanel,
	Logining,
	CheckingVersion,
	LoginDone,
	Done
}
