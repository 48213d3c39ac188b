using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The screen that combines scraps into items: the scraps the player holds, by tab; a click on
/// one combines the item it makes.
/// </summary>
public class UI_ScrapCombinePanel : UI_RefreshScrollView_TabPanel<ItemDBEntity>
{
    private static UI_ScrapCombinePanel m_instance;
    public static UI_ScrapCombinePanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ScrapCombinePanel>();
            }
            return m_instance;
        }
    }

    private ScrapCombineSortCategory m_sortType;

    protected override void OnShow()
    {
        base.OnShow();
        ActiveTabButton((int)ScrapCombineSortCategory.All);
    }

    /// <summary>
    /// Every item that names a scrap target (All), or the equipment scraps only.
    /// </summary>
    protected override List<ItemDBEntity> getItemDataList()
    {
        return DataManager.Instance.GetPlayerData.itemDictionary.Values
            .Where(item => item.quantity > 0 && item.excelData.getScrapTargetItem != null
                && (m_sortType == ScrapCombineSortCategory.All || item.excelData.itemType == ItemType.EquipScrap))
            .OrderBy(item => item.itemId).ToList();
    }

    protected override void setScrollViewItemData()
    {
        for (int i = 0; i < m_itemIndexToItemDataDict.Count; i++)
        {
            ItemObject itemObj = UI_PrefabLoader.Load(PrefabName.ItemObject, Grid, GetType()).GetComponent<ItemObject>();
            itemObj.setItem(m_itemIndexToItemDataDict[i]);
            itemObj.setCallback(OnClick_ItemObject, null, null);
        }
    }

    /// <summary>
    /// Combines one of the scrap's target item, on the player's data first as the item screens do.
    /// </summary>
    public void OnClick_ItemObject(ItemObject itemObj)
    {
        ItemExcelEntity target = itemObj.item.excelData.getScrapTargetItem;
        CombineItemGOP gop = new CombineItemGOP(target.id, UI_MainUIManager.COMBINE_ONCE_ITEM_QUANTITY);
        if (gop.execute(DataManager.Instance.GetPlayerData).IsGeneralSuccsess() == false)
        {
            TextAlertSystem.Instance.Show(gop.result, 1.5f);
            return;
        }
        new CombineItems_ClientRequest().DoSendRequest(new ItemDBEntity(target.id, UI_MainUIManager.COMBINE_ONCE_ITEM_QUANTITY, 0f));
        RenewData();
        UI_MainUIManager.Instance.RenewResourcesPanelAction();
    }

    public override void Item_OnClick(int index, GameObject item)
    {
    }

    public override void TabButton_OnClick(string typeName)
    {
        m_sortType = (ScrapCombineSortCategory)System.Enum.Parse(typeof(ScrapCombineSortCategory), typeName);
        RenewData();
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
