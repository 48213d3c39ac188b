/*
 * Runs the sigil bag screen, which has a list sub panel, a detail sub panel, a quick-sell sub
 * panel and a bag count label. Show limits the partial resource panel to sigil gold and diamonds,
 * refreshes the count and shows the list. OnShow hides the detail and quick-sell panels. Opening
 * detail hides quick-sell, and opening quick-sell hides detail, so at most one of them is open
 * through these methods. In the quick-sell flow, the sell filter popup is opened, and on confirm
 * every matching sigil is added to both the quick-sell panel and the list, which is then
 * re-sorted.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UI_SigilListPanel : MultiUIPanelBase
{
    public UI_SigilListSubPanel_ItemDetail sigilDetalSubPanel;
    public UI_SigilListSubPanel_QuickSell sigilQuickSellSubPanel;
    public Text sigilCountText;
    public TabSwitcher tabBtn;

    #region 場景內物件
    public UI_SigilListSubPanel sigilSubPanel;
    #endregion

    #region static instance
    private static UI_SigilListPanel m_instance;
    #endregion


    #region instance getter
    public static UI_SigilListPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_SigilListPanel>();
            }

            return m_instance;
        }
    }
    #endregion


    public override void Initialize()
    {
        base.Initialize();
        sigilSubPanel.Initialize();
        // All three sub panels are initialized here, so each of the three references must be
        // assigned.
        sigilDetalSubPanel.Initialize();
        sigilQuickSellSubPanel.Initialize();
    }

    public override void Show(bool playAnimation = false)
    {
        base.Show(playAnimation);

        List<int> resourceTypeList = new List<int>();
        resourceTypeList.Add(GameDefinitions.Instance.ITEM_SIGIL_GOLD_ID);
        resourceTypeList.Add(GameDefinitions.Instance.ITEM_DIAMOND_ID);
        UI_PartialResourcePanel.Instance.Show(resourceTypeList, true);
        RefreshSigilCount();

        // 執行之下分頁
        sigilSubPanel.Show(true);

    }

    protected override void OnShow()
    {
        base.OnShow();
        sigilDetalSubPanel.Hide(true);
        sigilQuickSellSubPanel.Hide(true);
    }

    public override void RenewData()
    {
        base.RenewData();

        RefreshSigilCount();
        sigilSubPanel.RenewData();
        sigilDetalSubPanel.RenewData();
    }

    private void RefreshSigilCount()
    {
        List<SigilDBEntity> playerSigilList = DataManager.Instance.GetPlayerData.sigilList;
        // Only sigils without a heroKey value count toward the bag. For example, 60 sigils with 10
        // of them holding a heroKey shows "50/" plus the maximum.
        int count = playerSigilList.Count(s => !s.heroKey.HasValue);
        int maxSigil = GameDefinitions.Instance.SIGIL_BAG_MAXIMUM;
        sigilCountText.text = count + "/" + maxSigil;
        // The text turns red when the bag is at or over the maximum. For example, 100/100 is red
        // and 99/100 is white.
        sigilCountText.color = count < maxSigil ? Color.white : Color.red;
    }

    public void ShowItemDetailPanel(SigilObject item)
    {
        sigilQuickSellSubPanel.Hide(true);
        // Passing null closes the detail view, and OnFilterConfirm uses this after filtering.
        if (item != null)
        {
            sigilDetalSubPanel.Show(item.item);
        }
        else
        {
            sigilDetalSubPanel.Hide(true);
        }
    }

    public void ShowSellPanel()
    {
        sigilDetalSubPanel.Hide(true);
        sigilQuickSellSubPanel.Show();
    }

    public void AddOrRemoveSellSigilBySigilList(SigilDBEntity sigil)
    {
        // Selections made in the list are forwarded to the quick-sell panel, while
        // RemoveSigilBySellPanel sends removals back to the list sub panel.
        sigilQuickSellSubPanel.AddOrRemoveSingleSigil(sigil, true);
    }

    public void RemoveSigilBySellPanel(SigilDBEntity sigil)
    {
        sigilSubPanel.RemoveSellSigil(sigil);
    }

    public void OnFilterButtonClick()
    {
        string title = PanelContentExcelManager.GetContentText("SigilSorting_Title");
        // The popup receives the stored sigilFilterInput. Its confirm callback ignores the input
        // it gets and only refreshes the data and closes the detail view.
        UI_SigilFilterPopUp.Instance.Show(title, DataManager.Instance.clientPlayerData.sigilFilterInput, OnFilterConfirm);
    }

    private void OnFilterConfirm(SigilFilterInput input)
    {
        RenewData();
        ShowItemDetailPanel(null);
    }

    public void OnQuickSellButtonClick()
    {
        sigilSubPanel.ActiveTabButton(3);
        string title = PanelContentExcelManager.GetContentText("SigilList_SellFilter");
        UI_SigilFilterPopUp.Instance.Show(title, DataManager.Instance.clientPlayerData.sigilSellFilterInput, OnQuickSellConfirm);
    }

    private void OnQuickSellConfirm(SigilFilterInput input)
    {
        List<SigilDBEntity> allSigilList = DataManager.Instance.GetPlayerData.sigilList;
        // Favorites and sigils holding a heroKey are never selected, even when they pass the
        // filter. For example, 20 matches of which 3 are favorites add 17 sigils.
        List<SigilDBEntity> filterSigilList = allSigilList.FindAll(s => input.isSigilAvailable(s) && !s.isFavorite && !s.heroKey.HasValue);
        sigilQuickSellSubPanel.AddMultiSigil(filterSigilList);
        // The same list goes into the quick-sell panel and the list sub panel, and ReSorting runs
        // only after both have been given the sigils.
        sigilSubPanel.AddMultiSellSigil(filterSigilList);
        sigilSubPanel.ReSorting();
    }

    #region MonoBehaviour

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        // Clearing the static field stops Instance from returning a destroyed panel.
        m_instance = null;
    }
    #endregion
}
