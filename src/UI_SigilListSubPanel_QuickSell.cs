/*
 * Collects sigils chosen for sale in its own grid, shows their count and total sell price, and
 * sends them in one sell request. The sigil list panel adds or toggles sigils through
 * AddMultiSigil and AddOrRemoveSingleSigil. Clicking a sigil here removes it and tells the list
 * panel to unmark it, which keeps both sides in step. RefreshPrice recomputes the totals and
 * button states after each change.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using System;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System.Linq;

public class UI_SigilListSubPanel_QuickSell : MultiUIPanelBase
{
    public GameObject sigilGrid;
    public Text sellPriceText;
    public ItemObject sellPrice;
    public Text noItemText;
    public Text sellCountText;
    public Button cancelButton;
    public Button sellButton;

    /// <summary>
    /// Sigils chosen for sale; add paths check the sigil key first, so it holds at most one entry
    /// per key.
    /// </summary>
    List<SigilDBEntity> m_currentItemList = new List<SigilDBEntity>();
    // record the press object
    SigilObject pressingObj;

    #region Framework
    public override void Initialize()
    {
        base.Initialize();

        // The price icon is set once to the sigil gold item with a zero amount; the total itself
        // goes to sellPriceText.
        sellPrice.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_SIGIL_GOLD_ID, 0, 0f));
    }

    public void Show()
    {
        ClearAll();
        Show(!gameObject.activeSelf);
    }

    void ClearAll()
    {
        noItemText.gameObject.SetActive(true);
        m_currentItemList = new List<SigilDBEntity>();
        RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();

        // Every child of the grid is destroyed before AddMultiSigil runs with the current list.
        DestroyAllChildGameObject(sigilGrid);

        AddMultiSigil(m_currentItemList);
    }

    #endregion

    #region Add Sigil

    /// <summary>
    /// Adds the sigil list.
    /// </summary>
    /// <param name="sigilList">Sigil list.</param>
    public void AddMultiSigil(List<SigilDBEntity> sigilList)
    {
        foreach (SigilDBEntity sigil in sigilList)
        {
            // Sigils whose key is already listed are skipped, so a batch never toggles a chosen
            // sigil off.
            SigilDBEntity temp = m_currentItemList.Find(s => s.sigilKey == sigil.sigilKey);
            if (temp == null)
            {
                // Totals are refreshed once after the loop rather than once per sigil.
                AddOrRemoveSingleSigil(sigil, false);
            }
        }

        RefreshPrice();
    }

    /// <summary>
    /// Adds the sigil.
    /// Description: if the sigil is already on the grid, delete it.
    /// </summary>
    /// <param name="sigil">Sigil.</param>
    public void AddOrRemoveSingleSigil(SigilDBEntity sigil, bool refreshPrice = true)
    {
        SigilDBEntity temp = m_currentItemList.Find(s => s.sigilKey == sigil.sigilKey);
        // A sigil already listed by key is removed, so a second call with the same sigil undoes
        // the first.
        if (temp != null)
        {
            RemoveSingleSigil(temp);
        }
        else
        {
            m_currentItemList.Add(sigil);
            SigilObject sigilObj = UI_PrefabLoader.Load<SigilObject>(sigilGrid, GetType());
            // New sigils go to the front of the grid.
            sigilObj.transform.SetAsFirstSibling();
            sigilObj.setItem(sigil);
            sigilObj.setCallback(OnSigilClick, OnSigilPointerDown, OnSigilPointerUp);
        }

        if (refreshPrice)
        {         
            RefreshPrice();
        }
    }

    void RefreshPrice()
    {
        // For chosen sigils priced 100, 50 and 25 the total reads 175 and the count 3; with none,
        // the empty text shows and both buttons are disabled.
        sellPriceText.text = m_currentItemList.Sum(s => s.sellPrice).ToString();
        sellCountText.text = m_currentItemList.Count.ToString();
        noItemText.gameObject.SetActive(m_currentItemList.Count == 0);
        cancelButton.interactable = m_currentItemList.Count > 0;
        sellButton.interactable = m_currentItemList.Count > 0;
    }

    /// <summary>
    /// Raises the sigil click event.
    /// </summary>
    /// <param name="obj">Object.</param>
    void OnSigilClick(SigilObject obj)
    {
        // Clearing pressingObj keeps the delayed tooltip from opening after a click.
        pressingObj = null;
        RemoveSingleSigil(obj.item);
        UI_SigilListPanel.Instance.RemoveSigilBySellPanel(obj.item);
    }

    void OnSigilPointerDown(SigilObject obj)
    {
        pressingObj = obj;
        StartCoroutine(LateShowTooltip(obj));
    }

    IEnumerator LateShowTooltip(SigilObject obj)
    {
        yield return new WaitForSeconds(0.2f);
        // The tooltip opens only if the same sigil is still pressed after 0.2 seconds.
        if (pressingObj != null && pressingObj == obj)
        {
            RectTransform rect = obj.gameObject.GetComponent<RectTransform>();
            NewToolTipContent_Sigil sigilToolTip = NewToolTip.instance.getContent<NewToolTipContent_Sigil>();
            sigilToolTip.sigil = obj.item;
            NewToolTip.instance.Show(rect, sigilToolTip, new List<ToolTipSide>() { ToolTipSide.Top, ToolTipSide.Right, ToolTipSide.Left, ToolTipSide.Bottom });
        }
    }

    private void OnSigilPointerUp(SigilObject obj)
    {
        NewToolTip.instance.closeAll();
        pressingObj = null;
    }

    #endregion

    #region RemoveSigil
    /// <summary>
    /// Removes the single sigil.
    /// </summary>
    /// <param name="sigil">Sigil.</param>
    void RemoveSingleSigil(SigilDBEntity sigil)
    {
        foreach (Transform item in sigilGrid.transform)
        {
            SigilObject obj = item.GetComponent<SigilObject>();

            if (obj != null && obj.item.sigilKey == sigil.sigilKey)
            {
                // Removes the grid item's entity from the list, destroys the item and refreshes
                // totals; the break stops the loop at the first matching key.
                m_currentItemList.Remove(obj.item);
                UI_PrefabLoader.DestroyGameObject(item.gameObject);
                RefreshPrice();
                break;
            }
        }
    }
    #endregion

    #region UnityEvents
    public void OnSellAllButtonClick()
    {
        // Sends the keys of all chosen sigils in one request; the reply goes to
        // OnSigilSellCallback.
        SigilSell_ClientRequest request = new SigilSell_ClientRequest(m_currentItemList.Select(s => s.sigilKey).ToList(), OnSigilSellCallback);
        request.DoGOP_SendRequest();
    }

    public void OnCancelButtonClick()
    {
        ClearAll();
        UI_SigilListPanel.Instance.RenewData();
    }

    #endregion

    #region ServerCallback
    private void OnSigilSellCallback(SigilSellResponse response)
    {
        UI_ConfirmOnlyPopUp.Instance.Show("", response.gainItems);
        // After a sale, the chosen list and grid are cleared before the sigil list panel is
        // renewed.
        ClearAll();
        UI_SigilListPanel.Instance.RenewData();
    }
    #endregion
}
