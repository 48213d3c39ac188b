/// <summary>
/// Five panel names valued 0 to 4; Main is first and so is the default.
/// </summary>
public enum Sample_PanelName
{
	Main,
	Hero,
	Campaign,
	Item,
	HintCampaign
}
