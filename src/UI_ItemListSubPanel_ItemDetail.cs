/*
 * Shows the details of one item: icon, owned count, name, description, sell price and the action
 * buttons that fit its type. Show(item) stores m_currentItem and then shows the panel. OnShow
 * calls RenewData, which refreshes the item fields, picks the buttons, sets the localized labels,
 * passes the item to UI_MainUIManager's zero-quantity handler and switches between the sell and
 * cannot-sell areas. The button handlers open popups for m_currentItem and pass callbacks such as
 * SellAction and hideAction. Those callbacks refresh UI_ItemListPanel and this panel afterwards.
 * Most steps dereference m_currentItem, so Show(item) has to come before any refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex;
using Dorvimex.Game.Photon;
using Dorvimex.Game.Photon.Operations;

/// <summary>
/// (下半) 物品清單裡，一個裝備的detail panel
/// </summary>
public class UI_ItemListSubPanel_ItemDetail : MultiUIPanelBase
{

    #region 場景內物件
    public ItemObject itemObj;
    public ItemObject priceObj;
    public Text ItemQuantity;
    public Text ItemName;
    public Text ItemDescription;
    public Text ItemSellValue;
    public GameObject detailButton;
    public GameObject UseButton;
    public GameObject sellArea;
    public GameObject CannotSellArea;
    public Text ownTitle;
    public Text sellPrice;
    public Text sellButtonText;
    public Text detailButtonText;
    #endregion

    #region enum
    public enum ButtonName
    {
        /// <summary>
        /// 細節: 用在show 出裝備細節
        /// </summary>
        Detail
        ,
        /// <summary>
        /// 使用: 使用可顯示hero加成屬性
        /// </summary>
        Use
    }
    #endregion

    #region 使用ItemData
    /// <summary>
    /// 要被秀出的物件資料
    /// </summary>
    private ItemDBEntity m_currentItem;

    /// <summary>
    /// Returns the whole stored entity, not a number, and stays null until Show has been called.
    /// </summary>
    public ItemDBEntity GetCurrentItemId
    {
        get
        {
            return this.m_currentItem;
        }
    }
    #endregion

    #region 區域方法使用

    private void Awake()
    {

    }

    public override void Initialize()
    {
        base.Initialize();
        // The price icon shows the gold item with quantity 0. RefreshItemInformation sets it again
        // on each refresh.
        priceObj.setItem(new ItemDBEntity( GameDefinitions.Instance.ITEM_GOLD_ID, 0, 0));
    }
    /// <summary>
    /// 顯示道具訊息
    /// </summary>
    /// <param name="item"></param>
    public void Show(ItemDBEntity item)
    {
        // The item is stored before base.Show, so any OnShow or RenewData that runs while the
        // panel is shown reads the new item and not the previous one.
        this.m_currentItem = item;
        base.Show(true);
    }



    /// <summary>
    /// 對其他panel操作時的處裡
    /// </summary>
    protected override void OnShow()
    {
        base.OnShow();
        RenewData();
    }

    /// <summary>
    /// 更新顯示資料
    /// </summary>
    public override void RenewData()
    {
        base.RenewData();
        // 更新資訊
        RefreshItemInformation();
        /// 顯示對應的按鈕
        showButtonByItemType();
        setText();
        UI_MainUIManager.ItemSubPanel_ItemQuantityZeroClosePanel(m_currentItem, this);

        // 顯示價格
        if (m_currentItem.excelData.sellGoldPrice <= 0)
        {
            // A sellGoldPrice of zero or below hides the sell area and shows the cannot-sell area
            // instead. For example, a price of 0 shows only CannotSellArea, and a price of 50
            // shows only sellArea.
            sellArea.SetActive(false);
            CannotSellArea.SetActive(true);
        }
        else
        {
            sellArea.SetActive(true);
            CannotSellArea.SetActive(false);
        }
    }

    public void setText()
    {
        ownTitle.text = PanelContentExcelManager.GetContentText("Item_Own");
        sellPrice.text = PanelContentExcelManager.GetContentText("Item_SellPrice");
        sellButtonText.text = PanelContentExcelManager.GetContentText("Item_SellButton");
        detailButtonText.text = PanelContentExcelManager.GetContentText("Item_Detail");
    }

    /// <summary>
    /// 顯示不同item對應不同的button
    /// </summary>
    private void showButtonByItemType()
    {

        if (m_currentItem == null)
        {
            return;
        }

        // HeroConsumable hides the detail button and shows the use button unless the item has the
        // ItemIncreaseHeroExp attribute. Both player consumable types show only the use button.
        // Every other type, such as Equipment or soul gems, shows only the detail button.
        switch (m_currentItem.excelData.itemType)
        {
            case ItemType.HeroConsumable:
                detailButton.SetActive(false);
                if (m_currentItem.excelData.itemAttributes.ContainsKey(AttributeType.ItemIncreaseHeroExp))
                {
                    // 是經驗 道具
                    UseButton.SetActive(false);
                }
                else
                {
                    UseButton.SetActive(true);
                }
                break;
            case ItemType.PlayerConsumable:
            case ItemType.PlayerConsumable2:
                detailButton.SetActive(false);
                UseButton.SetActive(true);
                break;
            default:
                detailButton.SetActive(true);
                UseButton.SetActive(false);
                break;
        }
    }

    public override void Hide(bool playAnimation = true)
    {
        // OnHide always runs first, and base.Hide is not called. With playAnimation the "Hide"
        // animator trigger is set. Without it the object is deactivated, and only if it is still
        // active.
        OnHide();

        if (playAnimation)
        {
            AnimatorSetTrigger("Hide");
        }
        else if (this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(false);
        }
    }

    public void RefreshItemInformation()
    {

        if (m_currentItem != null)
        {
            // The field is reassigned to the object that replaceByPrefab returns, so the later
            // setItem call and later refreshes use that object.
            itemObj = ItemObject.replaceByPrefab(itemObj);
            itemObj.setItem(m_currentItem);
            // The owned count comes from current player data and not from m_currentItem.quantity,
            // which may hold the count from when the grid was built.
            int quantity = DataManager.Instance.GetPlayerData.getItemQuantity(m_currentItem.itemId);
            ItemQuantity.text = quantity.ToString();
            ItemName.text = m_currentItem.excelData.getName;
            ItemDescription.text = m_currentItem.getDisplayString;
            priceObj.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_GOLD_ID, 0, 0));
            ItemSellValue.text = m_currentItem.excelData.sellGoldPrice.ToString();

            // When the player no longer owns any, the panel hides itself with the animation.
            if (quantity <= 0)
            {
                this.Hide(true);
            }
        }
    }

    #endregion

    #region 觸發方法
    public void SellButton_OnClick()
    {
        // SellAction is passed as the callback, so the list and this panel refresh after a sale.
        UI_ItemSellPopUp.Instance.Show(this.m_currentItem, SellAction);

    }

    public void DetailButton_OnClick()
    {
        UI_ItemDetailPopUp.Instance.Show(this.m_currentItem);
    }

    public void UseButton_OnClick()
    {
        if (m_currentItem == null)
        {
            return;
        }

        // Player consumables open the multi-use popup. A HeroConsumable opens the hero popup only
        // if it has the ItemIncreaseHeroLevel attribute, and it passes requireLevel and that
        // attribute's baseValue. Every other case does nothing.
        switch (m_currentItem.excelData.itemType)
        {
            case ItemType.PlayerConsumable:
            case ItemType.PlayerConsumable2:
                UI_ItemUseMultiPopUp.Instance.Show(m_currentItem);
                break;
            case ItemType.HeroConsumable:
                
                    if(this.m_currentItem.excelData.itemAttributes.ContainsKey(AttributeType.ItemIncreaseHeroLevel))
                    {
                        UI_UseItemToHeroPopUp.Instance.Show(this.m_currentItem, usingItemAction, hideAction, this.m_currentItem.excelData.requireLevel, this.m_currentItem.excelData.itemAttributes[AttributeType.ItemIncreaseHeroLevel].baseValue);
                    }
                break;
        }
    }


    private void hideAction()
    {
        // The parent list is refreshed before this panel, so the grid and the detail view show the
        // same counts after a use.
        UI_ItemListPanel.Instance.RenewData();
        this.RenewData();
    }

    private void usingPlayerConsumable()
    {
        // Only the two player consumable types are sent. Other types return without a request.
        if (m_currentItem.excelData.itemType != ItemType.PlayerConsumable && m_currentItem.excelData.itemType != ItemType.PlayerConsumable2)
        {
            return;
        }

        // Requests the use of one unit of the current item, and onConsumeItemToGachaCallback
        // handles the response.
        ConsumeItemToPlayer_ClientRequest request = new ConsumeItemToPlayer_ClientRequest(m_currentItem.itemId,1,true, onConsumeItemToGachaCallback);
        request.doGopSendRequest();

    }

    private void onConsumeItemToGachaCallback(ConsumeItemToPlayerResponse response)
    {
        // The popup shows the items and sigils returned in the response. Afterwards the list, this
        // panel and the resource panel are refreshed, and the level-up popup opens when levelQueue
        // has any entries.
        UI_ConfirmOnlyPopUp.Instance.Show(String.Empty, response.getItems, response.getSigils);
        UI_ItemListPanel.Instance.RenewData();
        this.RenewData();
        UI_MainUIManager.Instance.RenewResourcesPanelAction();
        if (DataManager.Instance.levelQueue != null && DataManager.Instance.levelQueue.Count != 0)
        {
            UI_PlayerLevelUpPopUp.Instance.Show(null);
        }
    }

    private void usingItemAction()
    {
        
    }

    private void SellAction()
    {
        // Refreshes the parent list and this panel's fields and then checks the owned count again.
        // For example, selling the last of 3 leaves 0, and the panel hides.
        UI_ItemListPanel.Instance.RenewData();
        this.RefreshItemInformation();
        int quantity = DataManager.Instance.GetPlayerData.getItemQuantity(m_currentItem.itemId);
        if (quantity <= 0)
        {
            this.Hide(true);
        }
    }
    #endregion
}
