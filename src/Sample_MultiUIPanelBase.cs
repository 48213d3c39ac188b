/// <summary>
/// Sub-panel of a UIManager screen that the screen hides by its kind (UIManager.hideOnePanel).
/// </summary>
public class Sample_MultiUIPanelBase : UIPanelBase
{
}
