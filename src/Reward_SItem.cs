/*
 * List row for an item reward that shows name and quantity; OnBannerClick passes the row to the
 * optional callback stored by SetParameter.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Utilities;
using Dorvimex.Game;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;
using System;

public class Reward_SItem : ScrollViewSingleItem {
    public ItemObject itemObject;
    public Text ItemDescription;
    public Text ItemAmount;

    private System.Action<Reward_SItem> onClickAction;

    public void SetParameter(ItemDBEntity item, System.Action<Reward_SItem> onClickAction = null) {
        // Assigns the item field directly instead of calling setItem.
        itemObject.item = item;
        ItemDescription.text = item.excelData.getName;
        ItemAmount.text = item.quantity.ToString();

        this.onClickAction = onClickAction;
    }

    public void OnBannerClick() {
        if (onClickAction != null) {
            onClickAction(this);
        }
    }
}
