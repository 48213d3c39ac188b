/*
 * Lists an operation's period-bonus gifts in a horizontal strip, with one slot for each gift whose
 * definition exists and has a non-empty additionalPeriodBonus list. Each slot gets two callbacks.
 * Buying runs a server check, then either an item-paid buy request or the cash payment flow;
 * claiming requests the slot's period bonus. A successful item buy writes the returned personal
 * record and period table into player data before the strip is rebuilt through beforeSetData.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.XOperation;

using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;

public class UI_XOperationSubPanel_BuyAbleMonth : UI_XOperationSubPanelBase
{
    public UnityEngine.UI.GridLayoutGroup monthGrid;

    List<UI_XOperation_BuyAbleMonth_SItem> sItemList = new List<UI_XOperation_BuyAbleMonth_SItem>();

    protected override void beforeSetData(XOperationBase data)
    {
        PlayerData playerData = DataManager.Instance.GetPlayerData;

        // Old slots are destroyed first, so a rebuild after a purchase replaces the strip rather
        // than appending to it.
        MultiUIPanelBase.DestroyAllChildGameObject(this.monthGrid.gameObject);
        this.sItemList = new List<UI_XOperation_BuyAbleMonth_SItem>();

        foreach (KeyValuePair<int, Dorvimex.Game.XOperation.XOperation_Gift> kvp in data.giftExtendTable)
        {
            Dorvimex.Game.XOperation.XOperation_Gift xgift = kvp.Value;
            GiftExcelEntity gift = Dorvimex.Game.Entity.GiftExcelManager.Instance.GetDataByID(xgift.giftId);

            // Gifts without a definition or without period bonuses get no slot.
            if ((gift != null) && (gift.additionalPeriodBonus != null) && (gift.additionalPeriodBonus.Count != 0))
            {
                GameObject sitemGO = UI_PrefabLoader.Load("UI_XOperation_BuyAbleMonth_SItem", this.monthGrid.gameObject, this.GetType());
                UI_XOperation_BuyAbleMonth_SItem sitemScript = sitemGO.GetComponent<UI_XOperation_BuyAbleMonth_SItem>();
                sitemScript.setData(gift, data, xgift, this.onClick_BuySItem, this.onClick_AquireSItem);
            }
        }
    }

    protected override void afterSetData(XOperationBase data)
    {
    }

    public void onClick_BuySItem(UI_XOperation_BuyAbleMonth_SItem sitem)
    {
        // Uses the keys stored on the slot, so each slot buys its own gift.
        XOpCheckGift_ClientRequest request = new XOpCheckGift_ClientRequest(
            sitem.xOperationBase.key,
            sitem.giftEntry.key,
            onBuyItemCallback);
        request.doGopSendRequest();
    }

    public void onBuyItemCallback(XOpCheckGiftResponse response)
    {
        if (response.resultCode.IsGeneralSuccsess())
        {
            // The gift is looked up by the key returned in the response.
            XOperation_Gift gift = XOperation_GiftManager.Instance.GetDataByID(response.giftKey);
            GiftExcelEntity giftExcel = GiftExcelManager.Instance.GetDataByID(gift.giftId);

            if (giftExcel.priceType == GiftPaymentType.ItemPaid)
            {
                XOpBuyGift_ClientRequest xbgClientRequest = new XOpBuyGift_ClientRequest(
                   giftExcel.id,
                (XOpBuyGiftResponse res) =>
                {
                    if (res.resultCode.IsGeneralSuccsess())
                    {
                        UI_ConfirmOnlyPopUp.Instance.Show(string.Empty, res.gainItems);
                        //解析在eu中取得的週期性獎勵
                        PlayerData playerData = DataManager.Instance.GetPlayerData;
                        // Replaces the record for this gift id, or adds it if absent, and swaps in
                        // the whole period table from the reply.
                        playerData.personalGiftRecordTable[res.personalRecord.giftId] = res.personalRecord;
                        playerData.periodBonusTable = res.periodTable;
                    }
                    else
                    {
                        TextAlertSystem.Instance.Show(res.resultCode, 1.5f);
                    }
                    // Runs on success and failure alike; the rebuild that follows lets the slots
                    // reflect the new records.
                    UI_MainUIManager.Instance.RenewResourcesPanelAction();

                    //刷新XOperation的月卡先
                    this.beforeSetData(this.data);
                });

                xbgClientRequest.doGopSendRequest();
            }
            else
            {
                // Cash-priced gifts go to the main UI payment flow; a missing payment entry does
                // nothing.
                PaymentExcelEntity cashPaymentExcelEntity = DataWithIDManager<PaymentExcelEntity, string>.Instance.GetDataByID(giftExcel.cashPaymentId);

                if (cashPaymentExcelEntity != null)
                {
                    UI_MainUIManager.Instance.handlePayment(cashPaymentExcelEntity);
                }
            }


        }
        else
        {
            TextAlertSystem.Instance.Show(response.resultCode, 1.5f);
        }
    }

    public void onClick_AquireSItem(UI_XOperation_BuyAbleMonth_SItem sitem)
    {
        // No request is sent unless the slot's gop carries a period entry.
        if (sitem.gop != null && sitem.gop.periodExcel != null)
        {
            AquirePeriodBonus_ClientRequest request = new AquirePeriodBonus_ClientRequest(sitem.gop.periodExcel.id, (AquirePeriodBonusResponse response) =>
            {
                if (response.result.IsGeneralSuccsess())
                {
                    UI_ConfirmOnlyPopUp.Instance.Show(string.Empty, response.gainItems);
                    UI_MainUIManager.Instance.RenewResourcesPanelAction();
                }
                else
                {
                    TextAlertSystem.Instance.Show(response.result, 1.5f);
                }

                // The slot is reset after every reply, success or failure.
                sitem.resetData();
            });
            request.doGopSendRequest();
        }

    }

    /// <summary>
    /// The strip scrolls horizontally only.
    /// </summary>
    public override bool isScrollVertical()
    {
        return false;
    }

    public override bool isScrollHorizontal()
    {
        return true;
    }
}
