/*
 * Confirms a shop purchase. It lists what a merchant entry sells, shows the price item and
 * quantity, and on confirmation hands the entry to a buy action supplied by the caller. Show
 * stores the entry and the action before opening, and OnShow runs RenewData, which rebuilds the
 * item grid and the price. Pressing a listed item opens a tooltip for it, and releasing closes all
 * tooltips. Hiding discards the buy action once the panel is initialized, so each purchase needs a
 * fresh Show.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Game;
using Dorvimex.Game.Entity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_ShopBuyItemPopPanel : MultiUIPopUpPanel, IBlackGroundOnClick
{
    /// <summary>
    /// Carries out the purchase for the chosen entry. The popup itself only calls it.
    /// </summary>
    public delegate void BuyMerchantItemAction(MerchantItemDBEntity merchantItem);

    public ItemObject itemObj;
    public GameObject itmeObjectGrid;
    public ItemObject priceObj;
    [Space(10f)]
    public Text ItemName;
    public Text OwningAmount;
    public Text ItemDescription;
    public Text BuyAmount;
    public Text Cost;
    
    private static UI_ShopBuyItemPopPanel m_instance = null;
    private MerchantItemDBEntity m_merchantItem;
    /// <summary>
    /// Held between Show and hide. OnHide clears it once the panel is initialized.
    /// </summary>
    private BuyMerchantItemAction m_buyItemAction;

    public static UI_ShopBuyItemPopPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ShopBuyItemPopPanel>();
            }
            return m_instance;
        }
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    public void Show(MerchantItemDBEntity merchantItem, BuyMerchantItemAction buyItemAction)
    {
        m_merchantItem = merchantItem;
        m_buyItemAction = buyItemAction;
        Show();
        showUIByItemType();
    }

    protected override void OnShow()
    {
        base.OnShow();
        RenewData();
    }

    protected override void OnHide()
    {
        base.OnHide();
        if (m_isInitialized)
        {
            m_buyItemAction = null;
        }
    }

    public override void RenewData()
    {
        base.RenewData();
        refreshItem();
    }

    private void showUIByItemType()
    {
        if (m_merchantItem == null)
        {
            return;
        }
    }

    void refreshItem()
    {
        // Old item objects are destroyed first. With no merchant entry the grid stays empty, and
        // the price fields keep their previous values.
        DestroyAllChildGameObject(itmeObjectGrid);
        if (m_merchantItem == null)
        {
            return;
        }
        foreach (var item in m_merchantItem.soldItemList)
        {
            // One ItemObject per sold item, with press and release wired to the tooltip handlers.
            GameObject i = UI_PrefabLoader.Load(typeof(ItemObject).ToString(), itmeObjectGrid, GetType());
            ItemObject io = i.GetComponent<ItemObject>();
            io.setItem(item);
            io.setDisplayParameter(true, true, true, true);
            io.setCallback(null, DropItem_OnPointerDown, DropItem_OnPointerUp);
        }
        //為了toolTip會找不到有RectTransform的物件， 把itemobject們移出畫面
        itmeObjectGrid.gameObject.transform.localPosition = new Vector3(1000, 0, 0);

        priceObj.setItem(m_merchantItem.priceItem);
        // Cost shows only the quantity, while priceObj shows which item is paid.
        string price = m_merchantItem.priceItemQuantity.ToString();
        Cost.text = price;
    }

    void setParameter(string _itemName, string _owningAmount, string _itemDesc, string _buyAmount, string _cost)
    {
        ItemName.text = _itemName;
        OwningAmount.text = _owningAmount;
        ItemDescription.text = _itemDesc;
        BuyAmount.text = _buyAmount;
        Cost.text = _cost;
    }

    public void ConfirmBuyItem_OnClick()
    {
        // With no action set, the button just closes the popup.
        if (m_buyItemAction != null)
        {
            m_buyItemAction(m_merchantItem);
        }
        Hide();
    }

    public void CloseButton_OnClick()
    {
        Hide();
    }

    public void BlackBackground_OnClick()
    {
        Hide();
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public void DropItem_OnPointerDown(ItemObject itemObj)
    {
        RectTransform rect = itemObj.GetComponent<RectTransform>();
        // The tooltip gets the pressed item's data and is anchored to its RectTransform, with four
        // candidate placement sides passed.
        NewToolTipContent_Item itemContent = NewToolTip.instance.getContent<NewToolTipContent_Item>();
        itemContent.item = itemObj.item;
        NewToolTip.instance.Show(rect, itemContent, new List<ToolTipSide>() { ToolTipSide.Top, ToolTipSide.Right, ToolTipSide.CenterOfRect, ToolTipSide.CenterOfScreen });
    }

    void DropItem_OnPointerUp(ItemObject itemObj)
    {
        NewToolTip.instance.closeAll();
    }
}
