/*
 * Shows a payment activity that rewards the total amount paid, with a row for each reward tier,
 * and also handles gift buying and item use. setData reads the player's activity record and labels
 * its date range. For the TotalPaid type it also rebuilds the rows, giving each one the player's
 * progress and that tier's state. Claiming a tier, or an item-priced gift purchase, sends a
 * request whose reply rebuilds the rows. afterSetData waits one frame and then sizes the panel
 * from its three areas.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Entity;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System.Collections;
using System;
using Dorvimex.Game;

public class UI_XOperationSubPanel_Universal : UI_XOperationSubPanelBase
{

    public XOperation_Gift gift;
    public GiftExcelEntity giftExcel;

    public GameObject areaPrice;
    public ItemObject itemPrice;

    public Text txtLevel;
    public Text ActTime;

    public GridLayoutGroup sitemGrid;

    public RectTransform areaMain;

    public RectTransform areaLevel;

    public List<ItemDBEntity> chestList = new List<ItemDBEntity>();

    /// <summary>
    /// Row components from the last rebuild. The list is cleared at each rebuild together with the
    /// grid's children.
    /// </summary>
    List<XOperation_Universal_SItem> sitemList = new List<XOperation_Universal_SItem>();

    #region Override Function
    protected override void beforeSetData(XOperationBase data)
    {
        // The passed operation is not used. The rows come from the player's activity record.
        setData();
    }

    private void setData()
    {
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        PaymentActivityDBEntity paymentActivity = playerData.paymentActivity;
        PaymentActivityExcelEntity paymentActivityExcel = PaymentActivityExcelManager.Instance.GetDataByID(paymentActivity.paymentActivityMainId);
        // The end of the range is the execute date plus ACTIVITY_INTERVAL days.
        ActTime.text = paymentActivity.paymentActivityExcuteDate.ToString() + " - " + paymentActivity.paymentActivityExcuteDate.AddDays(ActivityParam.Instance.ACTIVITY_INTERVAL).ToString();
        // Only the TotalPaid type builds rows. Any other type leaves the grid as it was.
        switch (paymentActivityExcel.Type)
        {
            case PaymentActivityType.TotalPaid:
                paymentActivityTotalPaidExcute(paymentActivity);
                break;
        }
    }

    private void paymentActivityTotalPaidExcute(PaymentActivityDBEntity paymentActivity)
    {
        List<PaymentActivityTotalPaidEntity> activityList =
            PaymentActivityTotalPaidManager.Instance.getActivityListByExcuteId(paymentActivity.paymentActivitySubId);

        // Tier states parsed from the record's situation string, keyed by each tier's Order.
        Dictionary<int, ActivitySituation.Situation> situationDictionary = 
            ActivitySituation.parseToActivitySituationList(paymentActivity.activitySituation);
        
        sitemList.Clear();
        // Clearing both the list and the grid keeps a rebuild after a claim from adding a second
        // set of rows.
        MultiUIPanelBase.DestroyAllChildGameObject(sitemGrid.gameObject);
        foreach (PaymentActivityTotalPaidEntity paymentActivityTotalPaidEntity in activityList)
        {
            GameObject sitemGameObject = UI_PrefabLoader.Load(typeof(XOperation_Universal_SItem).ToString(), sitemGrid.gameObject, this.GetType());
            XOperation_Universal_SItem sitem = sitemGameObject.GetComponent<XOperation_Universal_SItem>();
            
            ActivitySituation.Situation situation;
            // A tier with no entry in the parsed states counts as Uncompleted.
            if (situationDictionary.ContainsKey(paymentActivityTotalPaidEntity.Order))
            {
                situation = situationDictionary[paymentActivityTotalPaidEntity.Order];
            }
            else
            {
                situation = ActivitySituation.Situation.Uncompleted;
            }

            string param = string.Empty;
            // A record value of "-" is shown as 0. Every row shows the same paid total against its
            // own Condition, for example "0 / 500" or "300 / 1000".
            if (paymentActivity.activityParam == "-")
            {
                param = "0";
            }
            else
            {
                param = paymentActivity.activityParam;
            }

            param = param + " / " + paymentActivityTotalPaidEntity.Condition;
            sitem.setData(paymentActivityTotalPaidEntity, situation, param);
            // Rows call goPayment to open the payment popup and gainItems to claim their tier.
            sitem.setCallback(goPayment, gainItems, null);
            sitemList.Add(sitem);
        }
    }

    private void goPayment()
    {
        UI_PaymentPopUp.Instance.Show(true);
    }

    private void gainItems(PaymentActivityTotalPaidEntity paymentActivityTotalPaidEntity)
    {
        PaymentActivityGetReward_ClientRequest paymentActivityGetReward_ClientRequest 
            = new PaymentActivityGetReward_ClientRequest(OnPaymentActivityGetRewardResponse);
        // The tier is sent to the server by its Order.
        paymentActivityGetReward_ClientRequest.DoGOP_SendRequest(paymentActivityTotalPaidEntity.Order);
    }

    private void OnPaymentActivityGetRewardResponse(PaymentActivityGetRewardResponse paymentActivityGetRewardResponse)
    {
        // The reply is not inspected. The rows are rebuilt from player data either way, so a
        // failed claim raises no alert here.
        setData();
    }

    protected override void afterSetData(XOperationBase data)
    {
        CoroutineRunner.Instance.StartCoroutine(afterSetData_WaitOneFrame(data));
    }

    IEnumerator afterSetData_WaitOneFrame(XOperationBase data)
    {
        yield return null;
        // The height is the sum of the main area, the level area and the grid, read one frame
        // later so the grid reflects its new rows.
        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, areaMain.sizeDelta.y + areaLevel.sizeDelta.y + sitemGrid.GetComponent<RectTransform>().sizeDelta.y);
    }
    #endregion

    #region Panle Refresh 按鈕點選或資料異動呼叫刷新的函數
    public void refreshData()
    {
        // Runs the gift purchase check against player data. The price area shows on success and
        // also when only diamonds, items or gold are short, so the price stays visible while the
        // player cannot afford it. A reached personal limit, or any other failure, hides it.
        XOpBuyGiftGOP gop = new XOpBuyGiftGOP(data.key,gift.key,null,true);
        GameOPResultCode result = gop.check(DataManager.Instance.GetPlayerData);
        
        if (result == GameOPResultCode.GiftReachPersonalCounter)
        {
            areaPrice.SetActive(false);
        }
        else if (result == GameOPResultCode.NoSufficentDiamond || result == GameOPResultCode.NoSufficentItems || result == GameOPResultCode.NoSufficentGold)
        {
            areaPrice.SetActive(true);
        }
        else if (result.IsGeneralSuccsess())
        {
            areaPrice.SetActive(true);
        }
        else
        {
            areaPrice.SetActive(false);
        }
    }

    public void onClick_BuyGift()
    {

        XOpCheckGift_ClientRequest request = new XOpCheckGift_ClientRequest(data.key,gift.key,afterCheckGift);

        request.doGopSendRequest();

        // Runs straight after the check request is sent, not from afterCheckGift.
        refreshData();
    }
    void afterCheckGift(XOpCheckGiftResponse response)
    {
        if (response.resultCode.IsGeneralSuccsess())
        {
            // The gift is looked up by the key in the reply, not by the gift field.
            XOperation_Gift entry = XOperation_GiftManager.Instance.GetDataByID(response.giftKey);
            GiftExcelEntity giftExcel = GiftExcelManager.Instance.GetDataByID(entry.giftId);


            // Item-priced gifts are bought with a second request. Every other price type goes
            // through the cash payment flow.
            if (giftExcel.priceType == GiftPaymentType.ItemPaid)
            {

                XOpBuyGift_ClientRequest request = new XOpBuyGift_ClientRequest(giftExcel.id,
                (res) =>
                {
                    if (res.resultCode.IsGeneralSuccsess())
                    {
                        UI_ConfirmOnlyPopUp.Instance.Show(string.Empty, res.gainItems);
                    }
                    else
                    {
                        TextAlertSystem.Instance.Show(res.resultCode);
                    }

                    //Action更新InGame介面上的金幣並刷新
                    UI_MainUIManager.Instance.RenewResourcesPanelAction();
                    // Resources and rows refresh whether the purchase succeeded or failed.
                    beforeSetData(data);
                });

                request.doGopSendRequest();

            }
            else
            {
                var paymentExcel = DataWithIDManager<PaymentExcelEntity, string>.Instance.GetDataByID(giftExcel.cashPaymentId);
                // If no payment entry exists for cashPaymentId, the click ends here.
                if (paymentExcel != null)
                {
                    UI_MainUIManager.Instance.handlePayment(paymentExcel);
                }
            }

        }
        else
        {
            TextAlertSystem.Instance.Show(response.resultCode);
        }
    }

    public void onClick_UseSItem(XOP_BuyAbleLevel_SItem sitem)
    {
        // Consumes one of the row's item. The resources and the price area are refreshed only on
        // success.
        ConsumeItemToPlayer_ClientRequest request = new ConsumeItemToPlayer_ClientRequest(sitem.item.itemId, 1, true,
            (res) =>
                {
                    if (res.result.IsGeneralSuccsess())
                    {
                        UI_ConfirmOnlyPopUp.Instance.Show(string.Empty,res.getItems);
                        UI_MainUIManager.Instance.RenewResourcesPanelAction();
                        refreshData();
                    }
                    else
                    {
                        TextAlertSystem.Instance.Show(res.result);
                    }
                }
            );

        request.doGopSendRequest();
    }

    public void onClick_Infomation()
    {
        UI_RulePopUpPanel.Instance.Show(data.strName, data.strDesc);
    }
    #endregion
}
