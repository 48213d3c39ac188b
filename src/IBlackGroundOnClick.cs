/// <summary>
/// A pop-up that answers a click on the dim backdrop behind it (UI_BlackBackgroundController).
/// </summary>
public interface IBlackGroundOnClick
{
	void BlackBackground_OnClick();
}
