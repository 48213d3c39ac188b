/*
 * One shop slot with two fill paths, one for normal merchant items and one for guild merchant
 * items. Each sets the item picture and name, the price through resourceObject, and the sold-out
 * state. setSoldOut greys the listed images and texts, toggles the overlay, enables or disables
 * the slot's Button and sets IsClickEnable. Clicks on either ItemObject are routed to onClick,
 * which raises the base class delegate with this slot's index. The empty pointer click override
 * means a click on the slot itself does not raise that delegate through the base handler.
 */
using System.Collections.Generic;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

public class ShopPanel_SItem : ScrollViewSingleItem {
    public ItemObject itemObject;
    public Image ItemPic;
    public Text ItemQuantity;
    public ItemObject resourceObject;
    public Text ItemName;
    public Text ItemNameAmount;
    public Text Cost;
    public Image Background;

    /// <summary>
    /// Button on the same GameObject, fetched on first use of SItemButton; null if the slot has
    /// none.
    /// </summary>
    private Button m_sItemButton;
    //SItem component
    public Button SItemButton {
        get {
            if (m_sItemButton == null) {
                m_sItemButton = this.GetComponent<Button>();
            }
            return m_sItemButton;
        }
    }

    public MerchantItemDBEntity m_merchantItem = null;
    //---visible variable
    public Text requireLevelText;
    public GameObject soldOutObj;
    public GameObject discountTag;
    public Text discountText;

    public Image bgImage;
    public Sprite bgNormalSprite;
    public Sprite bgDiscountSprite;

    //---hide variable
    public Color enableColor = Color.white;
    public Color disableColor = Color.grey;
    /// <summary>
    /// Images and texts recoloured by ChangeItemPicAndBackgroundColor; null entries are skipped.
    /// </summary>
    public List<Image> changeColorImageList = new List<Image>();
    public List<Text> changeColorTextList = new List<Text>();
    /// <summary>
    /// setSoldOut sets this to the opposite of isSoldOut.
    /// </summary>
    private bool m_isClickEnable = true;
    public bool IsClickEnable {
        get { return m_isClickEnable; }
        set { m_isClickEnable = value; }
    }

    public Text buyCountText;
    public Text bonusItemText;
    public Text playerLevelLimitText;

    public ReturnBonusItemFactory returnBonusItemFactory;

    public void SetParameter(Dorvimex.Game.Entity.MerchantItemDBEntity merchantItem) {
        // The level text is cleared on every fill, even for a null entity.
        SetRequireLevelText();
        m_merchantItem = merchantItem;
        // A null entity only clears the level text and m_merchantItem; the rest of the slot keeps
        // what it showed before.
        if (merchantItem != null) {
            //img
            ItemPic.sprite = ImageLoader.LoadItemPic(merchantItem.displaySoldItemPic);
            ItemName.text = merchantItem.displaySoldItemName;
            // The quantity label appears only above one; e.g. 5 shows "x 5" and 1 shows nothing.
            if (merchantItem.displaySoldItemQuantity > 1) {
                ItemQuantity.text = "x " + merchantItem.displaySoldItemQuantity;
            } else {
                ItemQuantity.text = string.Empty;
            }


            // itemObject gets a callback and display flags here but no item; the picture shown
            // comes from ItemPic.
            itemObject.setCallback(OnClickItem);
            itemObject.setDisplayParameter(false, true, false, true);

            resourceObject.setItem(merchantItem.priceItem);
            Cost.text = merchantItem.priceItem.quantity.ToString();

            resourceObject.setCallback(OnClickItem);

            MerchantItemTypeExcelEntity merchantItemTypeExcel = merchantItem.merchantItemTypeExcel;
            //no discount
            if (merchantItemTypeExcel.discountTagId == null || merchantItemTypeExcel.discountTagId == "0") {
                discountTag.SetActive(false);
                bgImage.sprite = bgNormalSprite;
            } else {
                //yes discount
                discountText.text = merchantItemTypeExcel.getDiscount;
                discountTag.SetActive(true);
                bgImage.sprite = bgDiscountSprite;
            }

            //sold out
            setSoldOut(merchantItem.isSoldOut);

            // Purchase-limit text appears only when countOfCycle is above zero, filled from the
            // refresh-mode template with the bought count and the limit, e.g. 2 and 5.
            if (merchantItem.merchantItemsExcel.countOfCycle > 0) {
                string templateString = PanelContentExcelManager.GetContentText(merchantItem.merchantItemsExcel.getRefreshModeStringId());
                buyCountText.text = string.Format(templateString, merchantItem.buyCount, merchantItem.merchantItemsExcel.countOfCycle);
            } else {
                buyCountText.text = string.Empty;
            }

            returnBonusItemFactory.setReturnBonusData(merchantItem.priceItem.itemId, merchantItem.priceItem.quantity);

            // Level-limit text appears only when playerLevelLimit is above zero.
            if (merchantItem.merchantItemsExcel.playerLevelLimit > 0) {
                string playerLevelLimitString = PanelContentExcelManager.GetContentText("ShopPanel_SItem_playerLevelLimitText");
                playerLevelLimitText.text = string.Format(playerLevelLimitString, merchantItem.merchantItemsExcel.playerLevelLimit);
            } else {
                playerLevelLimitText.text = string.Empty;
            }
        }
    }

    public void SetParameter(GuildMerchantDBEntity merchantItem) {
        SetRequireLevelText();
        if (merchantItem != null) {
            // Only the first entry of itemList is shown; indexing an empty list throws.
            ItemDBEntity itemDB = merchantItem.excelEntity.itemList[0];

            itemObject.setItem(itemDB);
            // Adds the item's frame, picture, back and quantity text to the recolour lists so that
            // setSoldOut greys them too.
            changeColorImageList.Add(this.itemObject.imgItemFrame);
            changeColorImageList.Add(this.itemObject.imgItemPic);
            changeColorImageList.Add(this.itemObject.imgItemBack);
            changeColorTextList.Add(this.itemObject.txtQuantity);
            ItemName.text = merchantItem.excelEntity.itemList[0].excelData.getName;
            itemObject.setCallback(OnClickItem);


            resourceObject.setItem(merchantItem.excelEntity.itemPrice);
            // Same for the price icon's parts.
            changeColorImageList.Add(this.resourceObject.imgItemFrame);
            changeColorImageList.Add(this.resourceObject.imgItemPic);
            changeColorImageList.Add(this.resourceObject.imgItemBack);
            changeColorTextList.Add(this.resourceObject.txtQuantity);
            Cost.text = merchantItem.excelEntity.itemPrice.quantity.ToString();
            resourceObject.setCallback(OnClickItem);

            ItemPic.sprite = ImageLoader.LoadItemPic(itemDB.excelData.itemPic);

            // Sold out once the purchase count reaches aquireTime, e.g. count 3 with aquireTime 3.
            setSoldOut((merchantItem.count >= merchantItem.excelEntity.aquireTime));
        }

    }

    /// <summary>
    /// set sold out ui
    /// </summary>
    public void setSoldOut(bool isSoldOut) {
        // The overlay sprite is reloaded on every call, whether or not the overlay is shown.
        soldOutObj.GetComponent<Image>().sprite = ImageLoader.LoadOtherPic("Soldout");
        if (isSoldOut) {
            soldOutObj.SetActive(true);
            ChangeItemPicAndBackgroundColor(disableColor);
            EnableBackgroundButton(false);
            IsClickEnable = false;
        } else {
            soldOutObj.SetActive(false);
            ChangeItemPicAndBackgroundColor(enableColor);
            EnableBackgroundButton(true);
            IsClickEnable = true;
        }
    }

    public void ChangeItemPicAndBackgroundColor(Color color) {
        foreach (Image img in changeColorImageList) {
            if (img != null) {
                img.color = color;
            }
        }
        foreach (Text txt in changeColorTextList) {
            if (txt != null) {
                txt.color = color;
            }
        }
    }



    private void OnClickItem(ItemObject obj) {
        onClick();
    }

    public void onClick() {
        if (m_onClick != null) {
            m_onClick(m_Index, this.gameObject);
        }
    }

    public void EnableBackgroundButton(bool enable) {
        // Slots without a Button component skip the enable change.
        if (SItemButton == null) {
            return;
        }

        SItemButton.enabled = enable;
    }

    public void SetRequireLevelText(string text = "") {
        requireLevelText.text = text;
    }

    /// <summary>
    /// Left empty so a pointer click on the slot does not call m_onClick; clicks arrive through the
    /// ItemObject callbacks and onClick.
    /// </summary>
    public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData) {
        
    }
}
