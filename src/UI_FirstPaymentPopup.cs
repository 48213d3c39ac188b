/*
 * Shows the first payment reward tiers and leads to the diamond purchase page. Show hands each
 * sub-entry of the given main entry, in the dictionary's value order, to the next preset tier slot
 * before opening. Entries beyond the slot count are skipped, and slots beyond the entries keep
 * whatever they held.
 */
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_FirstPaymentPopup : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_FirstPaymentPopup m_instance;
    public List<UI_FirstPayment_SItem> sitemList = new List<UI_FirstPayment_SItem>();

    public static UI_FirstPaymentPopup Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_FirstPaymentPopup>();
            }
            return m_instance;
        }
    }

    private void Awake()
    {
        // Set when the object wakes, so Instance returns this panel without a manager lookup.
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    public void Show(AccumPaymentMainExcelEntity mainExcel)
    {
        int incD = 0;
        foreach (AccumPaymentSubExcelEntity each in mainExcel.subExcels.Values)
        {
            if (incD < sitemList.Count)
            {
                sitemList[incD].setData(each);
            }
            incD++;
        }
        base.Show(true);
    }

    public override void RenewData()
    {
    }

    protected override void OnShow()
    {

        base.OnShow();
    }


    protected override void OnHide()
    {
        base.OnHide();
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }

    public void OnClick_gotoPayment()
    {
        // Opens the payment popup on its on-sale page for cash-to-diamond buys and closes this
        // one.
        UI_PaymentPopUp.Instance.Show(UI_PaymentPopUp.SubPanelName.OnSale, PaymentType.CashToDiamond);
        Hide(true);
    }
}
