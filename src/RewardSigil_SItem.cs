/*
 * List row for a sigil reward. SetParameter draws the sigil, shows its name and wires press and
 * release on the SigilObject to a sigil tooltip. Pressing opens the tooltip on the left of the
 * icon and releasing closes all tooltips. OnBannerClick forwards the row to the optional callback
 * given to SetParameter.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class RewardSigil_SItem : ScrollViewSingleItem
{
    public SigilObject sigilObject;
    public Text ItemDescription;

    private System.Action<RewardSigil_SItem> onClickAction;

    public void SetParameter(SigilDBEntity item, System.Action<RewardSigil_SItem> onClickAction = null) {
        sigilObject.setItem(item);
        // The SigilObject gets no click callback; row clicks go through OnBannerClick.
        sigilObject.setCallback(null, OnPointerDown, OnPointerUp);
        this.onClickAction = onClickAction;
        ItemDescription.text = item.GetName;
    }
    
    
    public void OnPointerDown(SigilObject obj) {
        RectTransform rect = obj.gameObject.GetComponent<RectTransform>();
        var content = NewToolTip.instance.getContent<NewToolTipContent_Sigil>();
        content.sigil = obj.item;
        NewToolTip.instance.Show(rect, content, new List<ToolTipSide>() { ToolTipSide.Left });
    }
    public void OnPointerUp(SigilObject obj) {
        NewToolTip.instance.closeAll();
    }

    public void OnBannerClick() {
        if (onClickAction != null) {
            onClickAction(this);
        }
    }
}
