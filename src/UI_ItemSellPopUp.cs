/*
 * Lets the player pick how many of one item to sell and shows the gold this brings. Show resets
 * the count to one and keeps the item and the callback. Selling first applies SellItemGOP to the
 * local player data and stops with an alert if that fails. Otherwise it sends the sale to the
 * server, closes the pop-up and runs the callback.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine.UI;

/// <summary>
/// Sells a chosen number of one item for gold: the sale is made on the player's data at once and
/// sent to the server, then the caller's action runs.
/// </summary>
public class UI_ItemSellPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_ItemSellPopUp m_instance;
    public static UI_ItemSellPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ItemSellPopUp>();
            }
            return m_instance;
        }
    }

    public ItemObject itemObject;
    public Text txtQuantity;
    public Text txtTotalGold;

    private ItemDBEntity m_item;
    private Action m_onSold;
    private int m_quantity;

    public void Show(ItemDBEntity item, Action onSold)
    {
        m_item = item;
        m_onSold = onSold;
        m_quantity = 1;
        itemObject.setItem(item);
        itemObject.setDisplayParameter(true, true, true, false);
        showQuantity();
        base.Show(true);
    }

    /// <summary>
    /// Between one and all the player has.
    /// </summary>
    public void onClick_ChangeQuantity(int change)
    {
        int owned = DataManager.Instance.GetPlayerData.getItemQuantity(m_item.itemId);
        // Clamped to [1, owned]. With 5 owned and 4 chosen, +3 gives min(5, 7) = 5, and -10 gives
        // max(1, -6) = 1. With 0 owned, Max still leaves 1.
        m_quantity = Math.Max(1, Math.Min(owned, m_quantity + change));
        showQuantity();
    }

    private void showQuantity()
    {
        txtQuantity.text = m_quantity.ToString();
        // The total is the unit sell price times the count: 20 gold for each of 3 gives 60.
        txtTotalGold.text = (m_item.excelData.sellGoldPrice * m_quantity).ToString();
    }

    public void onClick_Sell()
    {
        SellItemGOP gop = new SellItemGOP(m_item.itemId, m_quantity);
        if (gop.execute(DataManager.Instance.GetPlayerData).IsGeneralSuccsess() == false)
        {
            TextAlertSystem.Instance.Show(gop.result, 1.5f);
            return;
        }
        // The request carries a newly built entity that holds only the item id and the count sold.
        new SellItems_ClientRequest().DoSendRequest(new ItemDBEntity(m_item.itemId, m_quantity, 0f));
        Hide(true);
        if (m_onSold != null)
        {
            m_onSold();
        }
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }
}
