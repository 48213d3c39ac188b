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

    private class ConsumeItemToPlayer_ClientRequest : ClientRequestBaseClass<ConsumeItemToPlayerResponse>
    {
        public void DoSendRequest(int itemId, int quantity)
        {
            sendRequest(new ConsumeItemToPlayerRequest(itemId, quantity), null, true);
        }

        protected override void receiveServerResponseCallBack(ConsumeItemToPlayerResponse response)
        {
            if (response.result.IsGeneralSuccsess())
            {
                foreach (ItemDBEntity item in response.getItems)
                {
                    new GainItemGOP(item).execute(DataManager.Instance.GetPlayerData);
                }
                UI_GetItemPopUp.Instance.Show(response.getItems, string.Empty);
                UI_ItemListPanel.Instance.RenewData();
            }
            else
            {
                TextAlertSystem.Instance.Show(response.result, 1.5f);
            }
            base.receiveServerResponseCallBack(response);
        }
    }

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
        m_quantity = Math.Max(1, Math.Min(owned, m_quantity + change));
        txtQuantity.text = m_quantity.ToString();
    }

    public void onClick_Use()
    {
        ConsumeItemToPlayerGOP gop = new ConsumeItemToPlayerGOP(m_item.itemId, m_quantity);
        if (gop.execute(DataManager.Instance.GetPlayerData).IsGeneralSuccsess() == false)
        {
            TextAlertSystem.Instance.Show(gop.result, 1.5f);
            return;
        }
        new ConsumeItemToPlayer_ClientRequest().DoSendRequest(m_item.itemId, m_quantity);
        Hide(true);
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
