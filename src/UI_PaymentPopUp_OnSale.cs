/*
 * Lists the purchasable products of the current payment type in a scroll view. RenewData destroys
 * the existing rows and builds one row for each PaymentExcelEntity whose type matches. A diamond
 * row also gets a gift when a cash-paid-count gift for the same cash amount passes its purchase
 * check. Clicking a row plays a click sound and passes the product to the main UI manager's
 * payment handling. While the panel is shown, a coroutine checks once a second whether a VIP gift
 * can be collected and toggles the VIP button's reminder; hiding stops it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Data;
using Dorvimex.Game.Utilities;
public class UI_PaymentPopUp_OnSale : MultiUIPanelBase {
    
    private static UI_PaymentPopUp_OnSale m_instance;
    /// <summary>
    /// Set only in Awake, unlike the parent popup's lazily filled Instance, so it stays null until
    /// this object has awakened.
    /// </summary>
    public static UI_PaymentPopUp_OnSale Instance { get { return m_instance; } }

    //다이아 스크롤뷰
    public ScrollRect PaymentScrollView;

    //Dictionary<캐시양, 기프트Excel>
    Dictionary<int, GiftExcelEntity> cashPaidCountToGiftExcelEntity = new Dictionary<int, GiftExcelEntity>();

    /// <summary>
    /// Key 값 = Index값, Value를 유저과금양 - 다이아 보상량에 대한 기프트 엑셀데이터
    /// </summary>
    Dictionary<int, PaymentExcelEntity> m_indexToPaymentExcelDict;
    

    //VIP按钮的红点
    public GameObject VIPButtonReminder;

    private PaymentType m_paymentType = PaymentType.CashToDiamond;

    #region UI작업
    #region 页面显示相关的函数
    public override void Initialize()
    {
        // Guarded by m_isInitialized, so the dictionary is created and the rows are built only
        // while the flag is false.
        if (m_isInitialized == false)
        {
            //비워줄 딕셔너리 값 설정
            m_indexToPaymentExcelDict = new Dictionary<int, PaymentExcelEntity>();
            base.Initialize();
            RenewData();
        }
    }

    public void Show(PaymentType paymentType, bool playAnimation = true)
    {
        if(m_paymentType != paymentType)
        {
            m_paymentType = paymentType;
        }
        // Rebuilds the rows on every show so they match the payment type just passed in.
        RenewData();        
        base.Show(playAnimation);
    }

    protected override void OnShow()
    {
        base.OnShow();
        resetGrid();        
        // Starts the reminder poll; OnHide stops it together with every other coroutine on this
        // object.
        StartCoroutine(check());

    }

    protected override void OnHide()
    {
        base.OnHide();
        // Stops scroll movement so the list does not keep gliding while hidden.
        StopScrollView(PaymentScrollView);
        StopAllCoroutines();
    }

    #endregion

    #region 数据整理

    /// <summary>
    /// 定型化和缓存渲染相关的函数.
    /// </summary>
    public override void RenewData()
    {
        base.RenewData();
        ClearAllPaymentSItem();        
        setPaymentSItem();
    }
    #endregion 数据整理 end.

    #region 设置ScrollViewItem

    /// <summary>
    /// 结合Payment数据个数生成ScrollViewSingleItem
    /// </summary>
    void setPaymentSItem() {
        if (PaymentScrollView == null)
            return;
        if (PaymentScrollView.content == null)
            return;
        int index = 0;
        // Rebuilt on each call, so gifts that no longer pass their purchase check drop out.
        cashPaidCountToGiftExcelEntity = new Dictionary<int, GiftExcelEntity>();
        List<GiftExcelEntity> gifts = GiftExcelManager.Instance.getGiftByGiftPaymentType(GiftPaymentType.CashPaidCount);
        foreach (GiftExcelEntity giftEntity in gifts) {
            XOPBuyPeriodGOP newGOP = new XOPBuyPeriodGOP(giftEntity.id);
            GameOPResultCode result = newGOP.check(DataManager.Instance.GetPlayerData);
            if (result == GameOPResultCode.Success) {
                // Keyed by the cash amount that triggers the gift; Dictionary.Add throws if two
                // passing gifts share the same amount.
                cashPaidCountToGiftExcelEntity.Add(giftEntity.CashPaidCountCondition, giftEntity);
            }
        }

        // Rows follow the order of the data manager's product list.
        foreach(PaymentExcelEntity payment in DataWithIDManager<PaymentExcelEntity, string>.Instance.GetList)
        {
            if (payment.paymentType == m_paymentType)
            {
                GameObject newSItemObj = UI_PrefabLoader.Load(PrefabName.Payment_OnSale_SItem, PaymentScrollView.content.gameObject, this.GetType());
                Payment_OnSale_SItem script = newSItemObj.GetComponent<Payment_OnSale_SItem>();
                if (script != null)
                {
                    // The index grows only for rows whose script was found, so it is the row's
                    // position among the rows built for this type.
                    script.InitializeSItem(index, paymentSItem_OnClick);
                    GiftExcelEntity giftEntity = null;
                    if (payment.paymentType == PaymentType.CashToDiamond)
                    {
                        // Only diamond products look up a gift, by their cash amount. For example,
                        // a product costing 30 gets the gift whose CashPaidCountCondition is 30;
                        // with no match, giftEntity stays null.
                        cashPaidCountToGiftExcelEntity.TryGetValue(payment.cashPaid, out giftEntity);
                    }
                    script.SetParameter(payment, giftEntity);
                    index++;
                }
            }
        }
    }

    /// <summary>
    /// 클리어
    /// </summary>
    private void clearAllPaymentData()
    {
        if (m_indexToPaymentExcelDict.Count > 0)
        {
            m_indexToPaymentExcelDict.Clear();
        }
    }

    /// <summary>
    /// ScrollViewSingleItem 끄기
    /// </summary>
    public void ClearAllPaymentSItem()
    {
        clearAllPaymentData();

        if(PaymentScrollView != null)
        {
            RectTransform content = PaymentScrollView.content;
            if (content != null)
            {
                // Destroys the row objects themselves, so setPaymentSItem can create a fresh set.
                DestroyAllChildGameObject(content.gameObject);
            }
        }
    }
    #endregion

    #region 构建滚动视图.

    void resetGrid()
    {
        if (PaymentScrollView == null)
            return;

        if (PaymentScrollView.content == null)
            return;

        // Moves the content back to its origin so the list opens at its start.
        PaymentScrollView.content.anchoredPosition3D = Vector3.zero;
    }

    #endregion

    #endregion



    #region ScrollViewssale

    /// <summary>
    /// SItem컬리겐드 호출하는 코드
    /// </summary>
    /// <param name="index"></param>
    /// <param name="item"></param>
    public void paymentSItem_OnClick(int index, GameObject item)
    {
        Payment_OnSale_SItem script = item.GetComponent<Payment_OnSale_SItem>();
        // The product is read from the clicked row's own script rather than from a lookup.
        PaymentExcelEntity paymentExcelData = script.payment;
        AudioManager.Instance.PlayDefaultClip(PlayAudioType.SE_Click);
        UI_MainUIManager.Instance.handlePayment(paymentExcelData);
    }
    #endregion

    #region Button Events
    public void VIPButton_OnClick()
    {
        // Switches through the parent popup so it also updates the VIP-related objects and the
        // sigil area.
        UI_PaymentPopUp.Instance.ShowSubPanel(UI_PaymentPopUp.SubPanelName.VIP);
    }
    #endregion

    #region MonoBehaviour START
    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    IEnumerator check()
    {
        while (true)
        {
            // Re-checked every second for as long as the panel is shown.
            VIPButtonReminder.SetActive(VIPExcelManager.Instance.checkHasVIPGiftCanGet(DataManager.Instance.GetPlayerData));
            yield return new WaitForSeconds(1);
        }
    }
    #endregion

   
}
