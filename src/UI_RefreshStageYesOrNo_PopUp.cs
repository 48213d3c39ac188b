/*
 * Confirmation popup for paying diamonds to refresh an elite campaign stage's quota. SetData
 * stores the stage and quota record, looks up the price for the current refresh count, colours it
 * by whether the player holds enough diamonds, and shows refreshes used against the VIP allowance.
 * Confirm and cancel only invoke the callbacks given through setCallback, passing the popup
 * itself. On those paths the popup does not hide itself; only a background tap hides it here.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class UI_RefreshStageYesOrNo_PopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_RefreshStageYesOrNo_PopUp m_instance;

    public static UI_RefreshStageYesOrNo_PopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_RefreshStageYesOrNo_PopUp>();
            }
            return m_instance;
        }
    }


    /// <summary>
    /// Either callback may be null, in which case its click handler does nothing.
    /// </summary>
    private System.Action<UI_RefreshStageYesOrNo_PopUp> confirmAction;
    private System.Action<UI_RefreshStageYesOrNo_PopUp> cancelAction;

    public CampaignStageExcelEntity stage;
    public CampaignQuotaDBEntity quotaData;

    public Color unavalibleColor = Color.red;
    public Color avalibleColor = Color.white;

    public ItemObject itemObject;
    public Text itemQuantity;
    public Text currentQuota;

    /// <summary>
    /// quotaData is read straight away, so a record must be passed even though the parameter has a
    /// null default.
    /// </summary>
    public void SetData(CampaignStageExcelEntity stage = null, CampaignQuotaDBEntity quotaData = null)
    {
        this.stage = stage;
        this.quotaData = quotaData;

        int price = 0;
        // The price rises with the refresh count and stays at the last table entry once the count
        // runs past the table. With prices [10, 20, 50], the refresh at count 2 costs 50, and so
        // does every later one.
        if (quotaData.refreshCount < GameDefinitions.Instance.REFRESH_CAMPAIGN_PRICE.Count)
        {
            price = GameDefinitions.Instance.REFRESH_CAMPAIGN_PRICE[quotaData.refreshCount];
        }
        else
        {
            price = GameDefinitions.Instance.REFRESH_CAMPAIGN_PRICE.Last();
        }

        this.itemQuantity.text = price.ToString();

        // Whether the player can afford it only sets the text colour; nothing here blocks
        // confirming.
        bool enough = DataManager.Instance.GetPlayerData.getItemQuantity(GameDefinitions.Instance.ITEM_DIAMOND_ID) >= price;

        this.itemQuantity.color = enough ? avalibleColor : unavalibleColor;


        // Shows refreshes used over refreshes allowed, for example "2/5" with two done and a VIP
        // allowance of five.
        int current = quotaData.refreshCount;
        int totalCount = DataManager.Instance.GetPlayerData.playerDBEntity.VIPLevelData.vipExcelData.refreshEliteStageCount;

        currentQuota.text = current.ToString() + "/" + totalCount.ToString();
    }

    public void setCallback(Action<UI_RefreshStageYesOrNo_PopUp> confirmAction, Action<UI_RefreshStageYesOrNo_PopUp> cancelAction)
    {
        this.confirmAction = confirmAction;
        this.cancelAction = cancelAction;
    }

    public override void Initialize()
    {
        base.Initialize();

        // The currency icon is set once at initialization, since every price here is read as a
        // diamond quantity.
        itemObject.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_DIAMOND_ID));
    }

    protected override void OnShow()
    {
        base.OnShow();

        RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();

    }

    protected override void OnHide()
    {
        base.OnHide();
    }

    #region IBlackGroundOnClick implementation
    public void BlackBackground_OnClick()
    {
        Hide();
    }
    #endregion

    public void OnClick_Confirm()
    {
        if (confirmAction != null)
        {
            confirmAction(this);
        }
    }

    public void OnClick_Cancel()
    {
        if (cancelAction != null)
        {
            cancelAction(this);
        }
    }

    /// <summary>
    /// Registers this object as the singleton when it wakes. OnDestroy clears it, so the next
    /// Instance call fetches a new one.
    /// </summary>
    public void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }
}
