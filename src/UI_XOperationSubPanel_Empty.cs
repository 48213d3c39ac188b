/// <summary>
/// Panel with no extra content beyond the shared base.
/// </summary>
public class UI_XOperationSubPanel_Empty : UI_XOperationSubPanelBase
{
}
