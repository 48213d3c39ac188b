/// <summary>
/// Three message types valued 0 to 2; Alert is first and so is the default.
/// </summary>
public enum TextAlertMessageType
{
	Alert,
	SystemMessage,
	Coop
}
