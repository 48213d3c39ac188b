/*
 * Tab variant of the general level button that also shows `activeImage` after a click when the
 * sub-system is available.
 */
using UnityEngine;
using Dorvimex.Game.Utilities;

public class UI_TabLevelButton : UI_GeneralLevelButton {

    public UnityEngine.UI.Image activeImage;

    public override void onClick()
    {
        base.onClick();
        // Uses the general sub-system availability check, whatever the base click decided.
        if(DataManager.Instance.GetPlayerData.isSubSystemAvalible(levelConstraintType))
        {
            activeImage.enabled = true;
        }
    }
	
}
