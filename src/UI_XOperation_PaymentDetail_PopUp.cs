/*
 * Shows one payment chest in a popup: a label, the chest's first bonus item with a press-and-hold
 * tooltip, and a description. Clicking the dark background closes it. The instance is found
 * through the main UI manager and cached.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Dorvimex.Core;
using Dorvimex.Game.Entity;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;

public class UI_XOperation_PaymentDetail_PopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    static UI_XOperation_PaymentDetail_PopUp m_instance;
    public static UI_XOperation_PaymentDetail_PopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                // Looked up only when the cache is empty. OnDestroy empties it, so the next access
                // looks it up again.
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_XOperation_PaymentDetail_PopUp>();
            }
            return m_instance;
        }
    }

	public Text txtChest;

    public ItemObject itemObject;

    public Text txtDesc;

	void OnDestroy(){
		m_instance = null;
	}

	public void Show(string chestText, XOperation_Payment paymentData, string desc = ""){
        txtChest.text = chestText;
        // A null entry or an empty bonus list hides the item instead of failing.
        if (paymentData != null && paymentData.bonusItems != null && paymentData.bonusItems.Count > 0)
        {
            itemObject.gameObject.SetActive(true);
            itemObject.setItem(paymentData.bonusItems[0]);
            itemObject.setDisplayParameter(true, true, true, true);
            itemObject.setCallback(null, DropItem_OnPointerDown, DropItem_OnPointerUp);
        }
        else
        {
            itemObject.gameObject.SetActive(false);
        }

        txtDesc.text = desc;

		base.Show(true);
	}

    #region ItemObject Callback
    public void DropItem_OnPointerDown(ItemObject itemObj)
    {
        RectTransform itemRT = itemObj.GetComponent<RectTransform>();
        NewToolTipContent_Item itemToolTipContent = NewToolTip.instance.getContent<NewToolTipContent_Item>();
        itemToolTipContent.item = itemObj.item;
        // Tries above the item first, then right, left, centred on it, and finally the screen
        // centre.
        NewToolTip.instance.Show(
            itemRT,
            itemToolTipContent,
            new List<ToolTipSide>() { ToolTipSide.Top, ToolTipSide.Right, ToolTipSide.Left, ToolTipSide.CenterOfRect, ToolTipSide.CenterOfScreen }
        );
    }
    
    public void DropItem_OnPointerUp(ItemObject itemObj)
    {
        NewToolTip.instance.closeAll();
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }
    #endregion
}
