/*
 * Shows one level-gated gift chest: its item, the required player level, the items it grants
 * directly, and either a usable button or an error button. initData localizes the text, stores the
 * inputs and fills the reward slots. reset decides which button shows and can be called again
 * after the level or stock changes. Clicking the open button hands this entry back to the buy
 * callback, and reward icons show tooltips while held.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.XOperation;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class XOP_BuyAbleLevel_SItem : MonoBehaviour
{
    public ItemObject itemDisplay;
    public Text txtLevelRequirement;
    public GameObject OpenButton;

    public GameObject ErrorButton;
    public Text ErrorButtonText;

    XOperationBase xOperationBase;
    public ItemDBEntity item;
    Action<XOP_BuyAbleLevel_SItem> buyCallback;

    GiftExcelEntity m_giftExcel;

    public List<ItemObject> gainItemList = new List<ItemObject>();

    bool m_giftCanBuy = true;

    public void initData(XOperationBase xOperationBase, bool giftCanBuy, GiftExcelEntity giftExcel, ItemDBEntity item, Action<XOP_BuyAbleLevel_SItem> buyCallback)
    {
        LocalizationText.replaceAllTextUnderGameObject(this.gameObject);

        this.xOperationBase = xOperationBase;
        this.m_giftCanBuy = giftCanBuy;
        m_giftExcel = giftExcel;
        this.item = item;
        this.buyCallback = buyCallback;
        itemDisplay.setItem(item);

        string strContent = PanelContentExcelManager.GetContentText("GiftLevel_RequireLevel");
        this.txtLevelRequirement.text = string.Format(strContent, item.excelData.requireLevel.ToString());

        foreach (var gainItem in gainItemList)
        {
            gainItem.gameObject.SetActive(false);
        }

        int index = 0;
        // Only DirectGainItem attributes count as rewards, with the item id in baseValue and the
        // quantity in increaseValue. Entries with no item data or of type SpecialConsumable are
        // skipped and take no slot.
        foreach (var attr in item.excelData.itemAttributesList)
        {
            if (attr.attributeType == Dorvimex.Game.Utilities.AttributeType.DirectGainItem)
            {
                var itembase = new ItemDBEntity(attr.baseValue, attr.increaseValue);

                if (itembase.excelData != null && itembase.excelData.itemType != Dorvimex.Game.Utilities.ItemType.SpecialConsumable)
                {
                    if (index < gainItemList.Count)
                    {
                        gainItemList[index].setItem(itembase);
                        gainItemList[index].setCallback(null, onDown_Item, onUp_Item);
                        gainItemList[index].gameObject.SetActive(true);
                    }
                    index++;
                }
            }
        }

        reset();
    }

    public void reset()
    {
        bool useable = true;
        string error = string.Empty;

        // Level is checked first, so a level that is too low shows the level error even when the
        // gift was already bought.
        bool enoughLevel = DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level >= this.item.excelData.requireLevel;

        if (!enoughLevel)
        {
            error = PanelContentExcelManager.GetContentText("BuyableGift_LevelNotEnough");
            useable = false;
        }
        else if (!this.m_giftCanBuy)
        {
            // When the gift can no longer be bought, the chest stays usable while the player holds
            // at least one; at zero the already-got error shows.
            error = PanelContentExcelManager.GetContentText("BuyableGift_AlreadyGet");
            int num = DataManager.Instance.GetPlayerData.getItemQuantity(this.item.itemId);
            useable = num > 0;
        }
        else
        {
            useable = true;
        }

        // Exactly one of the two buttons is active; the error text is written even when it is
        // empty, which happens when the chest is usable.
        OpenButton.SetActive(useable);
        ErrorButton.SetActive(!useable);
        ErrorButtonText.text = error;
    }

    public void onClick_UseChest()
    {
        if (buyCallback != null)
        {
            buyCallback(this);
        }
    }

    public void onDown_Item(ItemObject itemObj)
    {
        var item = itemObj.item;
        var rect = itemObj.GetComponent<RectTransform>();

        var content = NewToolTip.instance.getContent<NewToolTipContent_Item>();
        content.item = item;
        NewToolTip.instance.Show(rect, content,
            new List<ToolTipSide>() { ToolTipSide.Left, ToolTipSide.CenterOfRect, ToolTipSide.CenterOfScreen });

    }

    public void onUp_Item(ItemObject itemObj)
    {
        NewToolTip.instance.closeAll();
    }
}
