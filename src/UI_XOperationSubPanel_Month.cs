/*
 * Shows monthly-card offers and opens the payment popup. MonthObject bundles the UI references for
 * one card. InitOn shows the active state with remaining days, received diamonds and gift
 * diamonds, while InitOff shows the inactive state with extra and gift diamonds. Each method turns
 * on one of onObj and offObj and turns off the other. The panel logs a screen view when data is
 * set, and its payment button opens the on-sale cash-to-diamond page.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System.Diagnostics;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Data;

using Stopwatch = System.Diagnostics.Stopwatch;
using Dorvimex.Core.DataStructures;

[Serializable]
public class MonthObject
{
    public Image tagBg;
    public Text tagText;
    public Text moreDiamondText;
    public Text giftDiamondText;
    public Text restDayText;
    public Text receiveDiamondText;
    public Image gainItemImage;
    public GameObject onObj;
    public GameObject offObj;

    /// <summary>
    /// Both Init methods load the diamond item's picture through ITEM_DIAMOND_ID; restDay fills the
    /// localized MerActivity_MoreThanOneDay format.
    /// </summary>
    public void InitOn(Sprite tagBgSprite, int restDay, int receiveDiamond,int giftDiamond)
    {
        onObj.SetActive(true);
        offObj.SetActive(false);

        tagBg.sprite = tagBgSprite;
        tagText.text = PanelContentExcelManager.GetContentText("MonthPaymentActive");
        gainItemImage.sprite = ImageLoader.LoadItemPic(DataWithIDManager<ItemExcelEntity, int>.Instance.GetDataByID(GameDefinitions.Instance.ITEM_DIAMOND_ID).itemPic);
        string format = PanelContentExcelManager.GetContentText("MerActivity_MoreThanOneDay");
        restDayText.text = string.Format(format, restDay);
        receiveDiamondText.text = receiveDiamond.ToString();
        giftDiamondText.text = giftDiamond.ToString();
    }

    /// <summary>
    /// Only the inactive texts are written here; restDayText and receiveDiamondText keep whatever
    /// they held before.
    /// </summary>
    public void InitOff(Sprite tagBgSprite, int moreDiamond,int giftDiamond)
    {
        onObj.SetActive(false);
        offObj.SetActive(true);

        tagBg.sprite = tagBgSprite;
        tagText.text = PanelContentExcelManager.GetContentText("MonthPaymentInactive");
        gainItemImage.sprite = ImageLoader.LoadItemPic(DataWithIDManager<ItemExcelEntity, int>.Instance.GetDataByID(GameDefinitions.Instance.ITEM_DIAMOND_ID).itemPic);
        moreDiamondText.text = moreDiamond.ToString();
        giftDiamondText.text = giftDiamond.ToString();
    }
}


public class UI_XOperationSubPanel_Month : UI_XOperationSubPanelBase
{
    #region Property

    public Sprite tagOnBgSprite;
    public Sprite tagOffBgSprite;
    public MonthObject monthObj;
    public MonthObject advMonthObj;
    #endregion

    protected override void beforeSetData(XOperationBase data)
    {

        // A screen view is logged each time data is set, with the player's dimension dictionary
        // attached.
        GoogleAnalyticsV4.instance.LogScreen("UI_XOperationSubPanel_Month", DataManager.Instance.GetDimensionDic());
    }

    protected override void afterSetData(XOperationBase data)
    {
        CoroutineRunner.Instance.StartCoroutine(afterSetData_WaitOneFrame(data));
    }

    System.Collections.IEnumerator afterSetData_WaitOneFrame(XOperationBase data)
    {
        // Waits one frame and changes no layout.
        yield return null;
    }

    #region PayButton
    public void OnPaymentButtonClick()
    {
        UI_PaymentPopUp.Instance.Show(UI_PaymentPopUp.SubPanelName.OnSale, PaymentType.CashToDiamond);
    }
    #endregion
}
