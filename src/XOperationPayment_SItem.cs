/*
 * Shows one day-count reward of a payment activity. setData stores the entries and callback and
 * then calls refresh. refresh formats the day label and shows the done mark once the record's days
 * reach the entry's day count. It shows only the first bonus item, or hides the icon when there
 * are none. A click on the item or on the whole row reaches the same callback.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.XOperation;
using System;
using UnityEngine;
using UnityEngine.UI;

public class XOperationPayment_SItem : MonoBehaviour
{
    public  Action<XOperationPayment_SItem> onClickCallback;

    public Image imgMark;
    public Text txtDayCount;
    public ItemObject itemObject;

    public XOperationBase baseData;
    public XOperation_Payment paymentData;
    public XOperation_Payment_Record recordData;

    #region init

    public void setData(XOperationBase baseData, XOperation_Payment paymentData, XOperation_Payment_Record recordData, Action<XOperationPayment_SItem> onClickCallback = null)
    {
        this.baseData = baseData;
        this.paymentData = paymentData;
        this.recordData = recordData;
        this.onClickCallback = onClickCallback;
        refresh();
    }

    #endregion

    #region View

    public void refresh()
    {
        txtDayCount.text = string.Format(PanelContentExcelManager.GetContentText("XO_Payment_DayX"), paymentData.dayCount);
        // For example, currentDays 3 against dayCount 3 shows the mark, while dayCount 4 hides it.
        bool isComplete = recordData.currentDays >= paymentData.dayCount;
        imgMark.gameObject.SetActive(isComplete);

        if (paymentData != null && paymentData.bonusItems != null && paymentData.bonusItems.Count > 0)
        {
            itemObject.gameObject.SetActive(true);
            itemObject.setItem(paymentData.bonusItems[0]);
            itemObject.setDisplayParameter(true, true, true, true);
            // An item click is routed to onClick_Whole, so the item and the row act the same.
            itemObject.setCallback(onClick_Item, null, null);
        }
        else
        {
            itemObject.gameObject.SetActive(false);
        }
    }

    #endregion

    #region event

    public void onClick_Item(ItemObject item)
    {
        onClick_Whole();
    }

    public void onClick_Whole()
    {
        if (onClickCallback != null)
        {
            onClickCallback(this);
        }
    }

    #endregion
}
