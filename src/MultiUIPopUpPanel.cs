/*
 * Gives pop-up panels shared show and hide bookkeeping. Showing pushes the panel onto the black
 * background controller's stack, moves it to last sibling so it draws on top, and refreshes the
 * dim backdrop. Hiding removes it from the stack, sends it to first sibling and refreshes again.
 * The static helpers are public, so other panels can run the same sequence on themselves.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiUIPopUpPanel : MultiUIPanelBase {

    protected override void OnHide()
    {
        base.OnHide();

        PopUpOnHideAction( this );
    }

    public override void Hide(bool playAnimation = true)
    {
        base.Hide(playAnimation);

        // With no animation control, the backdrop is refreshed here as well, after the base hide
        // has run.
        if ( AnimationControl == null )
        {
            if (UI_BlackBackgroundController.Instance != null)
            {
                UI_BlackBackgroundController.Instance.UpdateBackground();
            }
        }
    }

    protected override void OnShow()
    {
        base.OnShow();

        PopUpOnShowAction( this );
    }

    public static void ShowPopUpAsFirstSibling( Transform panelTransform )
    {
        if (panelTransform == null)
        {
            return;
        }

        // A panel whose parent is the floating chat icon clone keeps its sibling position.
        if (panelTransform.parent.name == "FloatingChatIcon(Clone)")
        {
            return;
        }

        panelTransform.SetAsFirstSibling();
    }

    public static void ShowPopUpAsLastSibling( Transform panelTransform )
    {
        if (panelTransform == null)
        {
            return;
        }

        if (panelTransform.parent.name == "FloatingChatIcon(Clone)")
        {
            return;
        }

        panelTransform.SetAsLastSibling();
    }

    public static void ResetBlackBackground()
    {
        if (UI_BlackBackgroundController.Instance != null)
        {
            UI_BlackBackgroundController.Instance.ResetBackground();
        }
    }

    public static void UpdateBlackBackground()
    {
        if (UI_BlackBackgroundController.Instance != null)
        {
            UI_BlackBackgroundController.Instance.UpdateBackground();
        }
    }

    public static void PopUpOnHideAction( MultiUIPanelBase popUp )
    {
        if ( popUp == null )
        {
            return;
        }

        if (UI_BlackBackgroundController.Instance != null)
        {
            // Removal comes before the refresh, so UpdateBlackBackground sees the next pop-up down
            // as the top one.
            UI_BlackBackgroundController.Instance.RemoveFromPopUpShowStack( popUp );
        }

        ShowPopUpAsFirstSibling( popUp.transform );
        UpdateBlackBackground();
    }

    public static void PopUpOnShowAction( MultiUIPanelBase popUp )
    {
        if ( popUp == null )
        {
            return;
        }

        if (UI_BlackBackgroundController.Instance != null)
        {
            UI_BlackBackgroundController.Instance.AddToPopShowStack( popUp );
        }

        ShowPopUpAsLastSibling( popUp.transform );
        UpdateBlackBackground();
    }

}
