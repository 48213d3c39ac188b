/*
 * Lets the player pick how many of one consumable to use, bounded by what they hold, and sends the
 * use to the server on confirm. The pop-up closes right after sending. The server's answer later
 * reaches onUsed, which either shows the items gained in the get-item pop-up and refreshes the
 * item list, or shows an alert.
 */
using System;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine.UI;

/// <summary>
/// Uses a chosen number of one player consumable: the server answers with what it gave, shown in
/// the item pop-up.
/// </summary>
public class UI_ItemUseMultiPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_ItemUseMultiPopUp m_instance;
    public static UI_ItemUseMultiPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ItemUseMultiPopUp>();
            }
            return m_instance;
        }
    }

    public ItemObject itemObject;
    public Text txtQuantity;

    private ItemDBEntity m_item;
    private int m_quantity;

    public void Show(ItemDBEntity item)
    {
        m_item = item;
        m_quantity = 1;
        itemObject.setItem(item);
        itemObject.setDisplayParameter(true, true, true, false);
        txtQuantity.text = m_quantity.ToString();
        base.Show(true);
    }

    /// <summary>
    /// Between one and all the player has.
    /// </summary>
    public void onClick_ChangeQuantity(int change)
    {
        int owned = DataManager.Instance.GetPlayerData.getItemQuantity(m_item.itemId);
        // The count stays between one and the number owned. If nothing is owned, it stays at 1.
        m_quantity = Math.Max(1, Math.Min(owned, m_quantity + change));
        txtQuantity.text = m_quantity.ToString();
    }

    public void onClick_Use()
    {
        // Hide runs as soon as the request has been sent, so onUsed can arrive while this panel is
        // closed; it only touches other panels and the alert system.
        new ConsumeItemToPlayer_ClientRequest(m_item.itemId, m_quantity, true, onUsed).doGopSendRequest();
        Hide(true);
    }

    private void onUsed(ConsumeItemToPlayerResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {
            UI_GetItemPopUp.Instance.Show(response.getItems, string.Empty);
            UI_ItemListPanel.Instance.RenewData();
        }
        else
        {
            TextAlertSystem.Instance.Show(response.result, 1.5f);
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
