/// <summary>
/// Five login types valued 0 to 4; DefaultNone is 0, distinct from RealNone at 1.
/// </summary>
public enum SUI_ClientLoginType
{
	DefaultNone,
	RealNone,
	QuickLogin_FBNotSeen,
	QuickLogin_FBSeen,
	FBLogin
}
