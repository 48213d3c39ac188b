/*
 * Shows one purchasable gift of an operation: its price, an optional VIP requirement, the player's
 * level and one slot per special consumable in the gift. beforeSetData picks the gift, fills these
 * fields and rebuilds the slots. It calls refreshData first, so each slot is created with the
 * current m_giftCanBuy. That flag decides whether clicking a slot opens a buy confirmation or
 * consumes the slot's item. Buying runs a check request, then either an item-paid buy request
 * (whose reply rebuilds the panel) or the cash payment flow; afterSetData waits a frame, then
 * sizes the panel from its three areas.
 */
using System.Collections.Generic;
using System.Collections;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.XOperation;
using Dorvimex.Core.DataStructures;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core.Data;
using System.Linq;

public class UI_XOperationSubPanel_BuyAbleLevel : UI_XOperationSubPanelBase
{
    public Dorvimex.Game.XOperation.XOperation_Gift gift;
    public Dorvimex.Game.Entity.GiftExcelEntity giftExcel;
    public GameObject areaPrice;
    public ItemObject itemPrice;

    public Text txtLevel;
    public Text Constrain;

    public GridLayoutGroup sitemGrid;

    public RectTransform areaMain;
    public RectTransform areaLevel;


    public List<ItemDBEntity> chestList = new List<ItemDBEntity>();
    List<XOP_BuyAbleLevel_SItem> sitemList = new List<XOP_BuyAbleLevel_SItem>();

    /// <summary>
    /// True when refreshData judges the gift still purchasable; it shows or hides the price area
    /// and chooses what onClick_UseSItem does.
    /// </summary>
    bool m_giftCanBuy = true;


    protected override void beforeSetData(XOperationBase data)
    {
        PlayerData playerData = DataManager.Instance.GetPlayerData;

        this.gift = null;

        // Only the first gift in the table's enumeration order is used; an empty table leaves gift
        // null and the method returns without touching the slots.
        if (data.giftExtendTable.Count > 0)
        {
            List<XOperation_Gift> giftList = data.giftExtendTable.Values.ToList<XOperation_Gift>();
            this.gift = giftList[0];
        }

        if (this.gift != null)
        {
            this.giftExcel = GiftExcelManager.Instance.GetDataByID(this.gift.giftId);

            // These early returns leave the previous slots, price and texts as they were.
            if (this.giftExcel == null || this.giftExcel.gainItemList.Count == 0)
            {
                return;
            }
        }
        else
        {
            return;
        }

        // Item-paid gifts show their item price; any other type shows the cash amount from the
        // payment table under the cash display item, and shows nothing new when that payment entry
        // is missing.
        if (this.giftExcel.priceType == GiftPaymentType.ItemPaid)
        {
            this.itemPrice.setItem(this.giftExcel.itemPrice);
        }
        else
        {
            PaymentExcelEntity cashPaymentExcelEntity = DataWithIDManager<PaymentExcelEntity, string>.Instance.GetDataByID(this.giftExcel.cashPaymentId);

            if (cashPaymentExcelEntity != null)
            {
                ItemDBEntity cashLabelItem = new ItemDBEntity(GameDefinitions.Instance.ITEM_CASH_DISPLAY_ID, cashPaymentExcelEntity.cashPaid, 0);

                this.itemPrice.setItem(cashLabelItem);
            }
        }

        // Only the first constraint is examined, and only a MoreThanVIP one writes the label, with
        // the required level from intParams[0]; otherwise Constrain keeps its previous text.
        if (this.giftExcel.getConstraintDataList != null && this.giftExcel.getConstraintDataList.Count > 0)
        {
            ConstraintExcelEntity confirmConstraint = this.giftExcel.getConstraintDataList[0];
            if (confirmConstraint.constraintType == ConstrinatType.MoreThanVIP)
            {
                string cText = PanelContentExcelManager.GetContentText("Constrain_VIP");

                cText = string.Format(cText, confirmConstraint.intParams[0]);

                this.Constrain.text = cText;
            }
        }



        // Cleared before refreshData runs, so its reset loop finds no stale slots; the slots are
        // then rebuilt from scratch.
        this.sitemList.Clear();
        MultiUIPanelBase.DestroyAllChildGameObject(this.sitemGrid.gameObject);
        chestList = this.giftExcel.getAllSpecialConsumable();
        // Must come before the loop below, because each slot receives m_giftCanBuy in initData.
        this.refreshData();

        foreach (ItemDBEntity entity in this.chestList)
        {
            GameObject sitemGO = UI_PrefabLoader.Load(typeof(XOP_BuyAbleLevel_SItem).ToString(), this.sitemGrid.gameObject, this.GetType());
            XOP_BuyAbleLevel_SItem sitemScript = sitemGO.GetComponent<XOP_BuyAbleLevel_SItem>();
            sitemScript.initData(data, this.m_giftCanBuy, this.giftExcel, entity, this.onClick_UseSItem);

            this.sitemList.Add(sitemScript);
        }
        this.txtLevel.text = playerData.playerDBEntity.levelData.level.ToString();
    }
    protected override void afterSetData(XOperationBase data)
    {
        CoroutineRunner.Instance.StartCoroutine(this.afterSetData_WaitOneFrame(data));
    }

    IEnumerator afterSetData_WaitOneFrame(XOperationBase data)
    {
        yield return null;
        // Runs one frame later so the layout has sized the grid; the height becomes areaMain +
        // areaLevel + grid, e.g. 200 + 80 + 320 = 600, with the width unchanged.
        this.rectTransform.sizeDelta = new Vector2(this.rectTransform.sizeDelta.x, this.areaMain.sizeDelta.y + this.areaLevel.sizeDelta.y + this.sitemGrid.GetComponent<RectTransform>().sizeDelta.y);
    }

    /// <summary>
    /// Runs the buy-gift check locally against player data, without sending it, and maps the result
    /// onto m_giftCanBuy.
    /// </summary>
    public void refreshData()
    {
        XOpBuyGiftGOP xgb = new XOpBuyGiftGOP(this.data.key, this.gift.key, null);

        GameOPResultCode xgbResult = xgb.check(DataManager.Instance.GetPlayerData);

        if (xgbResult.IsGeneralSuccsess())
        {
            this.m_giftCanBuy = true;
        }
        else if (xgbResult == GameOPResultCode.GiftReachPersonalCounter)
        {
            this.m_giftCanBuy = false;
        }
        else if (xgbResult == GameOPResultCode.ConstraintNotMatch
            || xgbResult == GameOPResultCode.NoSufficentDiamond
            || xgbResult == GameOPResultCode.NoSufficentGold
            || xgbResult == GameOPResultCode.NoSufficentItems)
        {
            // A failed constraint or too few diamonds, gold or items still counts as buyable, so
            // the price stays shown and a click leads to the buy path, where the shortfall is
            // reported; only the personal purchase limit and unlisted codes mark it unbuyable.
            this.m_giftCanBuy = true;
        }
        else
        {
            this.m_giftCanBuy = false;
        }

        this.areaPrice.SetActive(this.m_giftCanBuy);

        // Lets each slot redraw for the new state.
        foreach (var sitem in this.sitemList)
        {
            sitem.reset();
        }
    }

    public void onClick_BuyGift()
    {
        //先檢查constraint是否通過
        GameOPResultCode cresult = ConstraintExcelManager.Instance.isAvalible(this.giftExcel.constaintList, DataManager.Instance.GetPlayerData);
        // If the manager's constraint after the failed check is MoreThanVIP, offers to open the
        // payment popup; any other failure returns with no message.
        if (!cresult.IsGeneralSuccsess())
        {
            //是因為VIP等級不通過就彈出dialog提示是否去購買金額
            if (ConstraintExcelManager.Instance.constraint.constraintType == ConstrinatType.MoreThanVIP)
            {
                string yesOrNoStr = PanelContentExcelManager.GetContentText("UI_XOperationSubPanel_BuyAbleLevel_VIPNotMatch");

                yesOrNoStr = string.Format(yesOrNoStr, ConstraintExcelManager.Instance.constraint.intParams[0]);

                UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.DirectYesOrNo, this.confirmGoPayment, this.cancelGoPayment, yesOrNoStr, string.Empty);

            }
            return;
        }

        // afterCheckGift continues the purchase once the server replies.
        XOpCheckGift_ClientRequest request = new XOpCheckGift_ClientRequest(
            this.data.key,
            this.gift.key,
            this.afterCheckGift);
        request.doGopSendRequest();

        // Runs as soon as the request is sent, before its response arrives.
        this.refreshData();

    }

    void confirmGoPayment()
    {
        (UI_YesOrNoPopUp.Instance as MultiUIPopUpPanel).Hide(true);

        UI_PaymentPopUp.Instance.Show();
    }

    void cancelGoPayment()
    {
        UI_YesOrNoPopUp.Instance.Hide(true);
    }

    /// <summary>
    /// Looks the gift up by the key in the response rather than using this.gift.
    /// </summary>
    void afterCheckGift(XOpCheckGiftResponse response)
    {
        if (response.resultCode.IsGeneralSuccsess())
        {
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
                        UI_ConfirmOnlyPopUp.Instance.Show("UI_XOperationSubPanel_BuyAbleLevel_BuyGiftSuccess", res.gainItems);
                    }
                    else
                    {
                        TextAlertSystem.Instance.Show(res.resultCode, 1.5f);
                    }

                    // Success and failure both refresh resources and rebuild the panel, which
                    // reruns refreshData.
                    UI_MainUIManager.Instance.RenewResourcesPanelAction();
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

    public void onClick_UseSItem(XOP_BuyAbleLevel_SItem sitem)
    {
        // When the gift is buyable every slot opens the same buy confirmation; otherwise the click
        // consumes one unit of that slot's item and refreshes only on success.
        if (this.m_giftCanBuy)
        {
            this.showBuyGiftYesOrNo();
        }
        else
        {
            ConsumeItemToPlayer_ClientRequest consumeReq = new ConsumeItemToPlayer_ClientRequest(
                sitem.item.itemId,
                1,
                true,
            (ConsumeItemToPlayerResponse res) =>
            {
                if (res.result.IsGeneralSuccsess())
                {
                    UI_ConfirmOnlyPopUp.Instance.Show(string.Empty, res.getItems);

                    UI_MainUIManager.Instance.RenewResourcesPanelAction();
                    this.refreshData();
                }
                else
                {
                    TextAlertSystem.Instance.Show(res.result, 1.5f);
                }
            }
            );

            consumeReq.doGopSendRequest();
        }
    }

    void showBuyGiftYesOrNo()
    {
        string str = PanelContentExcelManager.GetContentText("UI_XOperationSubPanel_BuyAbleLevel_BuyGift");

        // Placeholders get the price quantity, the price item's name and the gift's name, in that
        // order.
        str = string.Format(str, this.giftExcel.itemPrice.quantity, this.giftExcel.itemPrice.excelData.getName, this.giftExcel.getName);

        UI_YesOrNoPopUp.Instance.Show(
            UI_YesOrNoPopUp.ShowType.DirectYesOrNo,
            this.confirmBuy,
            this.cancelBuy,
            str,
            string.Empty);

    }

    void confirmBuy()
    {
        UI_YesOrNoPopUp.Instance.Hide(true);

        this.onClick_BuyGift();
    }

    void cancelBuy()
    {
        UI_YesOrNoPopUp.Instance.Hide(true);
    }

    public void onClick_Infomation()
    {
        UI_RulePopUpPanel.Instance.Show(this.data.strName, this.data.strDesc);
    }
}
