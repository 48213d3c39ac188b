/*
 * Builds the grid of owned items for one of four categories. TabButton_OnClick turns a tab name
 * into an ItemListSortCategory, and RenewContent stores it and calls the inherited RenewData.
 * getItemDataList maps the category to a set of ItemTypes, keeps the player's items of those types
 * with a quantity above zero, and sorts them by itemId. setScrollViewItemData creates one
 * ItemObject under Grid for each entry, re-reading the current quantity. Clicking a created item
 * opens it in UI_ItemListPanel's detail view. Show re-activates the default tab button every time
 * the panel appears.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UI_ItemListSubPanel : UI_RefreshScrollView_TabPanel<ItemDBEntity>
{
    #region 場景內物件
    /// <summary>
    /// 預設active Btn
    /// </summary>
    public int ActiveDefaultTabButtonIndex;

    #endregion


    #region static instance
    private static UI_ItemListSubPanel m_instance;
    #endregion


    #region 資料管理
    private ItemListSortCategory m_sortType;

    /// <summary>
    /// The setter only stores the category and does not rebuild the list; RenewContent does both.
    /// </summary>
    public ItemListSortCategory SortType
    {
        get
        {
            return this.m_sortType;
        }
        set
        {
            this.m_sortType = value;
        }
    }
    #endregion


    #region MonoBehaviour
    void Awake()
    {
        m_instance = this;
    }

    #endregion

    #region 父類別必要寫法 (UI_RefreshScrollView_TabPanel )
    /// <summary>
    /// 要顯示的itemData
    /// </summary>
    protected override List<ItemDBEntity> getItemDataList()
    {
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        
        
        // Each category maps to the item types it lists. For example, Consumable gives four types:
        // PlayerConsumable, PlayerConsumable2, HeroConsumable and Ticket. All covers seven types.
        // Any other category value leaves the set empty, so the list comes back empty.
        HashSet<ItemType> itemTypes = new HashSet<ItemType>();
        if (m_sortType == ItemListSortCategory.All)
        {
            itemTypes.Add(ItemType.PlayerConsumable);
            itemTypes.Add(ItemType.HeroConsumable);
            itemTypes.Add(ItemType.Equipment);
            itemTypes.Add(ItemType.HeroSoulGem);
            itemTypes.Add(ItemType.ItemOmniSoulGem);
            itemTypes.Add(ItemType.Ticket);
            itemTypes.Add(ItemType.PlayerConsumable2);
        }
        else if(m_sortType == ItemListSortCategory.Consumable)
        {
            itemTypes.Add(ItemType.PlayerConsumable);
            itemTypes.Add(ItemType.PlayerConsumable2);
            itemTypes.Add(ItemType.HeroConsumable);
            itemTypes.Add(ItemType.Ticket);
        }
        else if(m_sortType == ItemListSortCategory.Equipment)
        {
            itemTypes.Add(ItemType.Equipment);
        }
        else if (m_sortType == ItemListSortCategory.HeroSoulGem)
        {
            itemTypes.Add(ItemType.HeroSoulGem);
            itemTypes.Add(ItemType.ItemOmniSoulGem);
        }
        

        // An item must match a type in the set and also have a quantity above zero. The filter
        // reads excelData.itemType without a null check.
        var items = playerData.itemDictionary.Values.ToList().FindAll(a => itemTypes.Contains(a.excelData.itemType) && a.quantity > 0);
        // Entries are in ascending itemId order, for example ids 1003, 1001, 2005 become 1001,
        // 1003, 2005.
        items.Sort(delegate (ItemDBEntity x, ItemDBEntity y) 
        {
            return x.itemId.CompareTo(y.itemId);
        });


        return items;
    }

    public void RenewContent(ItemListSortCategory type)
    {
        m_sortType = type;
        RenewData();
    }
    /// <summary>
    /// 設定ScrollView裡每一個item的資料
    /// </summary>
    protected override void setScrollViewItemData()
    {
        // When Grid is not set, nothing is built.
        if (Grid == null || Grid == null)
        {
            return;
        }

        for (int i = 0; i < m_itemIndexToItemDataDict.Count; i++)
        {
            int itemId = m_itemIndexToItemDataDict[i].itemId;
            // The quantity is read again from player data instead of from the list entry, so items
            // used or sold since the list was built are shown with their present count.
            int quantity = DataManager.Instance.GetPlayerData.getItemQuantity(itemId);
            if (quantity <= 0)
            {
                // 數量不足0亦不秀
                continue;
            }

            GameObject go = UI_PrefabLoader.Load(PrefabName.ItemObject, Grid, GetType());
            // Each item is scaled to 1.1 times its size in every axis.
            go.transform.localScale = UnityEngine.Vector3.one * 1.1f;
            ItemObject itemObj = go.GetComponent<ItemObject>();
            // A new ItemDBEntity with the current quantity is built for display, so the entity
            // passed on a click is this object and not the entry from the player's dictionary.
            itemObj.setItem(new ItemDBEntity(itemId,quantity,0f));
            itemObj.setDisplayParameter(true, true, true, true);
            // Only the first callback slot is used. A click on the item goes to
            // OnClick_ItemObject.
            itemObj.setCallback(OnClick_ItemObject, null, null);
        }
    }

    public void OnClick_ItemObject(ItemObject itemObj)
    {
        UI_ItemListPanel.Instance.ShowItemDetailPanel(itemObj.item, true);
    }

    public override void Item_OnClick(int index, UnityEngine.GameObject item)
    {

    }
    #endregion

    #region override MultiUIPanelBase
    public override void Show(bool playAnimation = false)
    {
        // The base Show runs before the tab button state is set, so every show resets the
        // highlighted tab to ActiveDefaultTabButtonIndex.
        base.Show(playAnimation);

        // TabButton狀態初始化
        ActiveTabButton(ActiveDefaultTabButtonIndex);
    }
    #endregion

    #region UI_RefreshScrollView_TabPanel必要實作
    public override void TabButton_OnClick(string typeName)
    {
        // An unknown tab name is ignored and keeps the current category and content.
        switch (typeName)
        {
            case "All":
                RenewContent(ItemListSortCategory.All);
                break;
            case "Equipment":
                RenewContent(ItemListSortCategory.Equipment);
                break;
            case "HeroSoulGem":
                RenewContent(ItemListSortCategory.HeroSoulGem);
                break;
            case "Consumable":
                RenewContent(ItemListSortCategory.Consumable);
                break;
        }
    }
    #endregion

}
