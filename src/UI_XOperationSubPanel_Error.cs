/// <summary>
/// Panel with no extra content beyond the shared base.
/// </summary>
public class UI_XOperationSubPanel_Error : UI_XOperationSubPanelBase
{

}
