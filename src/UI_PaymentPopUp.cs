/*
 * Hosts the payment popup, which switches between two child panels reached through their static
 * Instance properties: the VIP level browser and the on-sale product list. Initialize caches
 * player data, binds the diamond icon and fills the first-payment bonus grid from VIP row 1. Each
 * OnShow re-reads player data to refresh the VIP progress text, bar and level pictures, then
 * initializes both child panels. Show stores the payment type before showing, and ShowSubPanel
 * reads it to choose the visible objects, so the type has to be stored before any switch.
 * startPaymentAnimation shows a rank-up display when a purchase crosses a VIP level.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_PaymentPopUp : MultiUIPopUpPanel, IBlackGroundOnClick {
    public Text VIP_CurrentAmount;
    public Text VIP_NextAmount;
    public Image VIP_AmountBar;
    public Text VIP_MinusAmount;

    public ItemObject VIP_resourceItem;

    public Text tagVIP;
    public Text tagCharge;
    public Text VIPLevelText;
    public Text VIPTo;

    public Image imgCurrentLevel;
    public Image imgNextLevel;

    public GameObject sigilArea;
    public GameObject VIPNextLevelPanel;

    public List<GameObject> vipRelatedObject = new List<GameObject>();

    /// <summary>
    /// Same lazy static handle as the other popups: set in Awake, cleared in OnDestroy, otherwise
    /// fetched from the main UI manager.
    /// </summary>
    private static UI_PaymentPopUp m_instance;
    private PlayerData pd;
    public enum SubPanelName //패널 이동
 {
        VIP,
        OnSale,
    }

    SubPanelName currentPanel;
    /// <summary>
    /// Defaults to diamonds. Show overwrites it on each call, and the sub-panel switch, the
    /// next-level panel toggle and the sigil area all read it.
    /// </summary>
    private PaymentType m_paymentType = PaymentType.CashToDiamond;

    public GameObject rankUpAnimation;
    public Image rankUpAnimation_fromLevel;
    public Image rankUpAnimation_toLevel;

    public GameObject FirstPaymentBonus; //처음으로 결제하면 주어지는 보너스
    public GameObject FirstPaymentBonusGrid;

    public static UI_PaymentPopUp Instance {
        get {
            if (m_instance == null)
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_PaymentPopUp>();
            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }
    
    public override void Initialize()
    {
        base.Initialize();
   
        pd = DataManager.Instance.GetPlayerData;
        // Binds the resource icon to the diamond item with an amount of zero.
        VIP_resourceItem.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_DIAMOND_ID, 0));

        setFirstPaymentBonusGrid();
    }

    void initializeSubPanels()
    {
        UI_PaymentPopUp_VIP.Instance.Initialize();
        UI_PaymentPopUp_OnSale.Instance.Initialize();
    }

    void setFirstPaymentBonusGrid()
    {
        // Old bonus icons are destroyed first so repeated Initialize calls do not duplicate them.
        DestroyAllChildGameObject(FirstPaymentBonusGrid);

        //파라메터 갱신
        VIPExcelEntity vipEntity = VIPExcelManager.Instance.GetDataByID(1);

        // Bonus items come from the VIP row with ID 1. Each one becomes an icon scaled to 0.9 that
        // opens the item description popup when clicked.
        foreach (ItemDBEntity a in vipEntity.itemList)
        {
            ItemObject itemObj = UI_PrefabLoader.Load(PrefabName.ItemObject, FirstPaymentBonusGrid, this.GetType()).GetComponent<ItemObject>();
            itemObj.setItem(a);
            itemObj.setDisplayParameter(true, true, true, true);
            itemObj.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            itemObj.setCallback(clickItemObject);
        }
    }

    void clickItemObject(ItemObject itemObj)
    {
        UI_ItemDescriptionPopUp.Instance.Show(itemObj.item);
    }

    #region 상위 MultiUIPanel 오버라이드
    protected override void OnShow()
    {
        base.OnShow();
        RenewData();
        // Runs after RenewData on every show. The child panels guard their own Initialize with
        // m_isInitialized, so repeat calls do not rebuild their setup.
        initializeSubPanels();
        
        // Hides any rank-up display left over from an earlier purchase.
        rankUpAnimation.SetActive(false);
    }

    protected override void OnHide()
    {
        base.OnHide();

        rankUpAnimation.SetActive(false);
    }

    public override void RenewData()
    {
        base.RenewData();

        setText();
        setPlayerData();
    }

    public void startPaymentAnimation(int diamondGain)
    {
        // The current level comes from the total purchased diamonds, and the previous level from
        // that total minus this purchase. For example, a total of 1200 with a gain of 300 compares
        // the levels at 1200 and 900; only a difference shows the animation.
        VIPLevelData level = VIPExcelManager.Instance.getLevelDataFromDiamonds(DataManager.Instance.GetPlayerData.playerDBEntity.totalPurchaseDiamond);
        VIPLevelData levelFrom = VIPExcelManager.Instance.getLevelDataFromDiamonds(DataManager.Instance.GetPlayerData.playerDBEntity.totalPurchaseDiamond - diamondGain);

        if(levelFrom.level != level.level)
        {
            // Deactivating before reactivating re-enables the object even if it is still active
            // from an earlier purchase.
            rankUpAnimation.SetActive(false);
            rankUpAnimation_fromLevel.sprite = ImageLoader.LoadOtherPic(levelFrom.vipExcelData.picLarge);
            // Falls back to the V00 picture when the level's large picture does not load; the same
            // applies to the target level below.
            if (rankUpAnimation_fromLevel.sprite == null)
                rankUpAnimation_fromLevel.sprite = ImageLoader.LoadOtherPic("V00");
            rankUpAnimation_toLevel.sprite = ImageLoader.LoadOtherPic(level.vipExcelData.picLarge);
            if (rankUpAnimation_toLevel.sprite == null)
                rankUpAnimation_toLevel.sprite = ImageLoader.LoadOtherPic("V00");
            rankUpAnimation.SetActive(true);
        }
    }
    
    public void setText() {

        tagVIP.text = PanelContentExcelManager.GetContentText("Payment_TagVIP");
        tagCharge.text = PanelContentExcelManager.GetContentText("Payment_TagCharge");
        VIPLevelText.text = PanelContentExcelManager.GetContentText("Payment_VIPLevelText");
        VIPTo.text = PanelContentExcelManager.GetContentText("Payment_VIPTo");
    }

    private void setPlayerData() {

        pd = DataManager.Instance.GetPlayerData;
        string nowAmount = null;
        string goalAmount = null;
        string currentVIPLevel = pd.playerDBEntity.VIPLevelData.level.ToString();

        // At the top level the amount texts read Max instead of numbers.
        if (pd.playerDBEntity.VIPLevelData.hasNextLevel) {
            nowAmount = pd.playerDBEntity.VIPLevelData.currentExp.ToString();
            goalAmount = pd.playerDBEntity.VIPLevelData.nextLevelExp.ToString();
        } else {
            nowAmount = "Max";
            goalAmount = "Max";
        }

        // Fill ratio of current exp to next-level exp; for example, 300 of 1200 gives 0.25, and
        // the line below shows 900 remaining. Both values are computed even when there is no next
        // level.
        float nowPercent = (float)pd.playerDBEntity.VIPLevelData.currentExp / pd.playerDBEntity.VIPLevelData.nextLevelExp; //프로그래스 바
        int needAmount = pd.playerDBEntity.VIPLevelData.nextLevelExp - pd.playerDBEntity.VIPLevelData.currentExp;
        string MinusAmount = needAmount.ToString();
        string vipDepositInfoText = "Diamond";
        Sprite vipDepositInfoImage = ImageLoader.LoadOtherPic(vipDepositInfoText);
        // Replaced by the current level in the branch below when there is no next level.
        string nextVIPLevel = (pd.playerDBEntity.VIPLevelData.level + 1).ToString(); // NextLevel
        bool hasNextLevel = pd.playerDBEntity.VIPLevelData.hasNextLevel;
        if(hasNextLevel)
        {
            showVIPNextLevelPanel(true);
        }
        else
        {
            nextVIPLevel = currentVIPLevel;
            showVIPNextLevelPanel(false);
        }

        imgCurrentLevel.sprite = ImageLoader.LoadOtherPic(pd.playerDBEntity.VIPLevelData.vipExcelData.picLarge);
        // Looks up the row one level above the player's level; when that row is null, the current
        // level's small picture is shown instead.
        VIPExcelEntity nextVip = VIPExcelManager.Instance.GetDataByID(pd.playerDBEntity.VIPLevelData.level+1);

        if(nextVip != null)
            imgNextLevel.sprite = ImageLoader.LoadOtherPic(nextVip.picSmall);
        else
            imgNextLevel.sprite = ImageLoader.LoadOtherPic(pd.playerDBEntity.VIPLevelData.vipExcelData.picSmall);

        VIP_CurrentAmount.text = nowAmount;
        VIP_NextAmount.text = "/"+goalAmount;
        VIP_AmountBar.fillAmount = nowPercent;
        VIP_MinusAmount.text = MinusAmount;
    }

    void showVIPNextLevelPanel(bool isShow)
    {
        // In sigil-gold mode this returns early and leaves the next-level panel as it was.
        if (VIPNextLevelPanel == null || m_paymentType == PaymentType.CashToSigilGold)
            return;

        VIPNextLevelPanel.SetActive(isShow);
    }

    #endregion 상위 MultiUIPanel 오버라이드 끝

    #region 패널 전환 버튼

    /// <summary>
    /// Any plain Show call opens the on-sale panel with the default diamond payment type.
    /// </summary>
    public override void Show(bool playAnimation = true)
    {
        Show(SubPanelName.OnSale);
    }

    public void Show(SubPanelName name, PaymentType paymentType = PaymentType.CashToDiamond)
    {
        m_paymentType = paymentType;
        base.Show(true);
        ShowSubPanel(name);

    }

    public void ShowSubPanel(SubPanelName name)
    {
        // Only one child panel is visible at a time. The on-sale panel receives the stored payment
        // type so it lists the matching products.
        switch (name)
        {
            case SubPanelName.OnSale:
                currentPanel = SubPanelName.OnSale;
                UI_PaymentPopUp_VIP.Instance.Hide(true);
                UI_PaymentPopUp_OnSale.Instance.Show(m_paymentType);
                break;
            case SubPanelName.VIP:
                currentPanel = SubPanelName.VIP;
                UI_PaymentPopUp_VIP.Instance.Show(true);
                UI_PaymentPopUp_OnSale.Instance.Hide(true);
                break;
        }

        // In sigil-gold mode the VIP-related objects are hidden and the sigil area is shown; in
        // every other mode it is the reverse.
        foreach (GameObject go in vipRelatedObject)
        {
            go.SetActive(!(m_paymentType == PaymentType.CashToSigilGold));
        }

        sigilArea.SetActive(m_paymentType == PaymentType.CashToSigilGold);
    }

    public void CloseButton_OnClick()
    {
        Hide();
    }
    #endregion 패널 전환 버튼 끝

    #region IBlackGround function

    /// <summary>
    /// 블랙 배경 누르면 꺼진다.
    /// </summary>
    public void BlackBackground_OnClick()
    {
        Hide();
    }

    #endregion

    #region firstPaymenetBonus
    public void OnFirstPaymentButtonClick()
    {
        // Each click flips the bonus panel between shown and hidden.
        FirstPaymentBonus.SetActive(!FirstPaymentBonus.activeSelf);
    }
    #endregion
}
