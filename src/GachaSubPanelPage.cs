/// <summary>
/// The two pages of a gacha sub-panel: its front (Page1) and the page it turns to (Page2).
/// </summary>
public enum GachaSubPanelPage
{
	Page1,
	Page2
}
