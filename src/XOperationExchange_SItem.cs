/*
 * Shows one exchange offer row. setData stores the operation and exchange entries and shows the
 * localized name. It then rebuilds the pay items in the left grid and the gain items in the right
 * grid, and calls refreshData. refreshData checks an exchange game operation against the player's
 * data to pick the button state and the used/allowed count. A click passes the row to the callback
 * stored by the one-argument setData, and the item icons open and close tooltips.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using Dorvimex.SevenSouls.Utilities.Localization;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class XOperationExchange_SItem : MonoBehaviour
{
    public XOperationStatus status;
    public XOperationBase baseData;
    public XOperation_Exchange data;
    public Action<XOperationExchange_SItem> onClickCallback;

    public Text txtName;
    public Text txtTimes;
    public Image imgButton;
    public GridLayoutGroup leftGrid;
    public GridLayoutGroup rightGrid;

    /// <summary>
    /// This is the localization category; names are looked up by the exchange's ID.
    /// </summary>
    string s_contentCategory = "XOPExchange";

    public void setData(XOperationBase baseData, XOperation_Exchange data)
    {
        this.baseData = baseData;
        this.data = data;

        txtName.text = Localizer.GetLocalization(s_contentCategory, data.ID.ToString(), true);

        // Old icons are destroyed first, so calling setData again does not stack duplicates.
        MultiUIPanelBase.DestroyAllChildGameObject(leftGrid.gameObject);
        foreach (ItemDBEntity item in data.payItems)
        {
            GameObject itemObj = UI_PrefabLoader.Load(typeof(ItemObject).ToString(), leftGrid.gameObject, this.GetType());
            ItemObject script_ItemObj = itemObj.GetComponent<ItemObject>();
            script_ItemObj.setDisplayParameter(true, true, true, true);
            // The second and third callback slots show and close the item tooltip; the first is
            // left empty.
            script_ItemObj.setCallback(null, showToolTip, hideTootTip);
            script_ItemObj.setItem(item);
        }

        MultiUIPanelBase.DestroyAllChildGameObject(rightGrid.gameObject);
        foreach (ItemDBEntity item in data.gainItems)
        {
            GameObject itemObj = UI_PrefabLoader.Load(typeof(ItemObject).ToString(), rightGrid.gameObject, this.GetType());
            ItemObject script_ItemObj = itemObj.GetComponent<ItemObject>();
            script_ItemObj.setDisplayParameter(true, true, true, true);
            script_ItemObj.setCallback(null, showToolTip, hideTootTip);
            script_ItemObj.setItem(item);
        }

        refreshData();
    }

    public void setData(Action<XOperationExchange_SItem> onClickCallback)
    {
        this.onClickCallback = onClickCallback;
    }

    public void refreshData()
    {
        // The operation is only checked here, and the result is used to pick the button look; its
        // record supplies the used count.
        XOpExchangeGOP gop = new XOpExchangeGOP(baseData.key, data.key, 1);
        GameOPResultCode code = gop.check(DataManager.Instance.GetPlayerData);
        // On success the button shows the normal material. When the purchase limit is exceeded the
        // button is hidden. Any other failure shows it in greyscale. Every branch writes the
        // count, for example "2/5" with currentCount 2 and allowTimes 5.
        if(code.IsGeneralSuccsess())
        {
            imgButton.gameObject.SetActive(true);
            UI_Utility.ChangeImageMaterial(imgButton, MaterialName.GreyScaleMat_Normal);
            txtTimes.text = gop.record.currentCount.ToString() + "/" + data.allowTimes.ToString();
        }
        else if(code == GameOPResultCode.XOperationExchange_ExceedBuyableTimes)
        {
            imgButton.gameObject.SetActive(false);
            txtTimes.text = gop.record.currentCount.ToString() + "/" + data.allowTimes.ToString();
        }
        else
        {
            imgButton.gameObject.SetActive(true);
            UI_Utility.ChangeImageMaterial(imgButton, MaterialName.GreyScaleMat_GreyScale);
            txtTimes.text = gop.record.currentCount.ToString() + "/" + data.allowTimes.ToString();
        }
    }

    public void onClick_Exchange()
    {
        if (onClickCallback != null)
        {
            onClickCallback(this);
        }
    }

    public void showToolTip(ItemObject itemObj)
    {
        RectTransform rt = itemObj.GetComponent<RectTransform>();

        NewToolTipContent_Item content = NewToolTip.instance.getContent<NewToolTipContent_Item>();
        content.item = itemObj.item;

        // These sides are passed to Show as the tooltip placement options, in this order.
        NewToolTip.instance.Show(rt, content, new List<ToolTipSide>{
                        ToolTipSide.Top , ToolTipSide.Right,
                        ToolTipSide.Left , ToolTipSide.CenterOfRect,
                        ToolTipSide.CenterOfScreen
                    });
    }

    public void hideTootTip(ItemObject itemobj)
    {
        // This closes every open tooltip, not only this item's.
        NewToolTip.instance.closeAll();
    }
}
