/*
 * Shows one period gift card, such as a month card, either in a buyable state or in an
 * already-bought state with daily claims. resetData runs a purchase check against player data. A
 * success shows the price, the first daily item and the duration. CannotBuyPeriod shows the total
 * gained, the remaining days and which claim button applies. Buying and claiming go to callbacks
 * stored by setData: item-priced buys are confirmed in a popup first, and cash-priced buys open
 * the payment popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using Dorvimex.Core;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;

public class UI_XOperation_BuyAbleMonth_SItem : MonoBehaviour
{
    public Text txtName;

    public GameObject areaBuyable;
    public GameObject itemBuyInstantObject;
    public ItemObject itemBuyInstant;
    public ItemObject itemBuyPeriod;
    public Text txtBuyTotalTime;
    public Text priceContent;
    public ItemObject itemBuyPrice;

    public GameObject areaAlreadyBuy;
    public ItemObject itemAlreadyTotalGain;
    public ItemObject itemAlreadyPeriod;
    public Text txtAlreadyRemainTimes;
    public Button btnObtainItem;
    public Button btnAlreadyObtain;

    public GiftExcelEntity giftExcel;
    public XOperationBase xOperationBase;
    public XOperation_Gift giftEntry;
    /// <summary>
    /// Set by resetData. It carries the period data and the player's period record that both
    /// display branches read.
    /// </summary>
    public XOPBuyPeriodGOP gop;

    /// <summary>
    /// Stored by setData. A null callback makes the matching click do nothing.
    /// </summary>
    Action<UI_XOperation_BuyAbleMonth_SItem> callback_Buy;
    Action<UI_XOperation_BuyAbleMonth_SItem> callback_Aquire;

    public Image imgBG;
    public Image imgCheckboxBG;
    public Image imgCardFrameBG;
    public Image imgChest;

    /// <summary>
    /// Optional. When it is set, it receives the displayed price item and quantity.
    /// </summary>
    public ReturnBonusItemFactory returnBonusItemFactory;

    public void setData(GiftExcelEntity giftExcel, XOperationBase xOperationBase, XOperation_Gift giftEntry, Action<UI_XOperation_BuyAbleMonth_SItem> callback_Buy, Action<UI_XOperation_BuyAbleMonth_SItem> callback_Aquire)
    {
        this.giftExcel = giftExcel;
        this.xOperationBase = xOperationBase;
        this.giftEntry = giftEntry;
        this.callback_Buy = callback_Buy;
        this.callback_Aquire = callback_Aquire;
        resetData();
    }

    public void resetData()
    {
        txtName.text = giftExcel.getName;
        // Day 0 is passed to the check, and the result picks the buyable or already-bought layout.
        // Any other result leaves both areas as they were.
        gop = new XOPBuyPeriodGOP(giftExcel.id, 0);
        GameOPResultCode result = gop.check(DataManager.Instance.GetPlayerData);

        if (result == GameOPResultCode.Success)
        {
            areaBuyable.SetActive(true);
            areaAlreadyBuy.SetActive(false);

            if (giftExcel.gainItemList != null)
            {
                itemBuyInstant.setItem(giftExcel.gainItemList.First());
                itemBuyInstantObject.SetActive(true);
            }
            else
            {
                itemBuyInstantObject.SetActive(false);
            }

            // For cash-count gifts, the already-paid count from the player's period record is
            // subtracted from the displayed price. Example: a price of 300 with 120 counted shows
            // 180. Item-priced gifts keep the full price.
            int cashPayCount = 0;
            if (giftExcel.priceType == GiftPaymentType.ItemPaid)
            {
                priceContent.text = PanelContentExcelManager.GetContentText("BuyAbleMonth_SItem_PriceContent_ItemPaid");
            }
            else if (giftExcel.priceType == GiftPaymentType.CashPaidCount)
            {
                priceContent.text = PanelContentExcelManager.GetContentText("BuyAbleMonth_SItem_PriceContent_CashPaidCount");
                if (DataManager.Instance.GetPlayerData.periodBonusTable.ContainsKey(gop.periodExcel.id))
                {
                    PeriodBonusDBEntity periodBonus = DataManager.Instance.GetPlayerData.periodBonusTable[gop.periodExcel.id];
                    cashPayCount = periodBonus.cashPayCount;
                }
            }

            // The period item is the first item given on day 0.
            itemBuyPeriod.setItem(gop.periodExcel.getGainItemsByDay(0).First());

            ItemDBEntity priceItem = giftExcel.getPriceItem();
            priceItem.quantity -= cashPayCount;
            itemBuyPrice.setItem(priceItem);

            if (returnBonusItemFactory != null)
            {
                returnBonusItemFactory.setReturnBonusData(priceItem.itemId, priceItem.quantity);
            }

            // A duration of zero or less is shown as forever.
            if (gop.days > 0)
            {
                string format = PanelContentExcelManager.GetContentText("GiftPeriod_AvalibleDays");
                txtBuyTotalTime.text = string.Format(format, gop.days);
            }
            else
            {
                string foreverText = PanelContentExcelManager.GetContentText("GiftPeriod_AvalibleForever");
                txtBuyTotalTime.text = foreverText;
            }

            // The id-based background at the end of resetData overwrites this sprite.
            imgBG.sprite = ImageLoader.LoadOtherPic("popup_panel");
            imgChest.sprite = ImageLoader.LoadOtherPic(gop.periodExcel.pictureIcon);
        }
        else if (result == GameOPResultCode.CannotBuyPeriod)
        {
            areaBuyable.SetActive(false);
            areaAlreadyBuy.SetActive(true);

            ItemDBEntity dailyItem = gop.periodExcel.getGainItemsByDay(0).First();
            // Total gained is the daily quantity times the record's totalGainCount. Example: 100
            // per day over 12 claims gives 1200.
            ItemDBEntity totalGainItem = new ItemDBEntity(dailyItem.itemId, dailyItem.quantity * gop.dbEntiy.totalGainCount, 0f);
            itemAlreadyTotalGain.setItem(totalGainItem);
            itemAlreadyPeriod.setItem(gop.periodExcel.getGainItemsByDay(0).First());

            if (gop.days > 0)
            {
                // Remaining days are avalibleDays minus currentDays. Example: 30 and 12 give 18.
                int remainDays = gop.dbEntiy.avalibleDays - gop.dbEntiy.currentDays;
                string format = PanelContentExcelManager.GetContentText("GiftPeriod_RemainDays");
                txtAlreadyRemainTimes.text = string.Format(format, remainDays);
            }
            else
            {
                string foreverText = PanelContentExcelManager.GetContentText("GiftPeriod_AvalibleForever");
                txtAlreadyRemainTimes.text = foreverText;
            }

            // Exactly one of the two buttons shows, depending on whether today's claim was made.
            btnObtainItem.gameObject.SetActive(!gop.dbEntiy.isAquireToday);
            btnAlreadyObtain.gameObject.SetActive(gop.dbEntiy.isAquireToday);

            imgBG.sprite = ImageLoader.LoadOtherPic(gop.periodExcel.picutreActiveBG);
            imgChest.sprite = ImageLoader.LoadOtherPic(gop.periodExcel.pictureIcon);
        }

        // Runs after either branch. The month card id, the high month card id and every other gift
        // each get their own background and frame sprite. The checkbox and card frame images are
        // optional.
        string bgName = string.Empty;
        string frameName = string.Empty;
        if (giftExcel.id == GameDefinitions.Instance.MONTH_CARD_ID)
        {
            bgName = "popup_panel_u";
            frameName = "title_frame_06";
        }
        else if (giftExcel.id == GameDefinitions.Instance.HIGH_MONTH_CARD_ID)
        {
            bgName = "popup_panel_p";
            frameName = "title_frame_07";
        }
        else
        {
            bgName = "popup_panel_g";
            frameName = "title_frame_08";
        }

        imgBG.sprite = ImageLoader.LoadOtherPic(bgName);
        if (imgCheckboxBG != null)
        {
            imgCheckboxBG.sprite = ImageLoader.LoadOtherPic(frameName);
        }
        if (imgCardFrameBG != null)
        {
            imgCardFrameBG.sprite = ImageLoader.LoadOtherPic(frameName);
        }
    }

    public void onClick_Buy()
    {
        // Without a buy callback the click does nothing. Cash-count gifts open the payment popup
        // and never reach callback_Buy.
        if (callback_Buy != null)
        {
            if (giftExcel.priceType == GiftPaymentType.ItemPaid)
            {
                ItemDBEntity priceItem = giftExcel.getPriceItem();
                string itemName = DataWithIDManager<ItemExcelEntity, int>.Instance.GetDataByID(priceItem.itemId).getName;
                string content = PanelContentExcelManager.GetContentText("BuyConfirmContent");
                // The confirmation text shows the price as the item name, "x" and the quantity,
                // followed by the gift name.
                content = string.Format(content, itemName + "x" + priceItem.quantity, giftExcel.getName);
                UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.DirectYesOrNo, confirmBuy, cancelBuy, content, string.Empty);
            }
            else if (giftExcel.priceType == GiftPaymentType.CashPaidCount)
            {
                UI_PaymentPopUp.Instance.Show(true);
            }
        }
    }

    void confirmBuy()
    {
        // The popup is hidden before the buy callback runs.
        UI_YesOrNoPopUp.Instance.Hide(true);
        callback_Buy(this);
    }

    void cancelBuy()
    {
        UI_YesOrNoPopUp.Instance.Hide(true);
    }

    public void onClick_Aquire()
    {
        if (callback_Aquire != null)
        {
            callback_Aquire(this);
        }
    }

    public void onClick_info()
    {
        UI_InfoPopup.Instance.Show(giftExcel.getDesc);
    }
}
