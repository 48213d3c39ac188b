/*
 * Shows one sigil's details and refreshes itself and the sigil list after rank-up, disassemble or
 * sell replies from the server. Show stores the sigil and renews the panel, and a null sigil hides
 * the panel instead.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;

public class UI_SigilListSubPanel_ItemDetail : MultiUIPanelBase
{
    public UI_SigilDetailArea sigilDetailArea;

    private SigilDBEntity m_currentItem;

    #region Framework

    public void Show(SigilDBEntity item)
    {
        m_currentItem = item;
        RenewData();
        // The argument is true only when the panel was inactive before this call.
        Show(!gameObject.activeSelf);
    }

    public override void RenewData()
    {
        base.RenewData();
        RefreshItemInformation();
    }

    #endregion

    #region Renew

    public void RefreshItemInformation()
    {
        if (m_currentItem == null)
        {
            Hide(true);
            return;
        }

        sigilDetailArea.Show(m_currentItem, null);

        sigilDetailArea.SetCallback(null, OnSigilRankUpCallback, OnSigilDisassembleCallback, OnSigilSellCallback);
    }
    #endregion

    private void hideAction()
    {
        UI_SigilListPanel.Instance.RenewData();
        RenewData();
    }

    #region ServerCallback
    private void OnSigilRankUpCallback(SigilRankUpResponse response)
    {
        UI_SigilListPanel.Instance.RenewData();
        RenewData();
    }

    private void OnSigilDisassembleCallback(SigilDisassembleResponse response)
    {
        UI_SigilListPanel.Instance.RenewData();
        RenewData();
    }

    private void OnSigilSellCallback(SigilSellResponse response)
    {
        UI_ConfirmOnlyPopUp.Instance.Show("", response.gainItems);
        UI_SigilListPanel.Instance.RenewData();
        // After a sale the sigil is gone, so the panel hides instead of renewing; the popup lists
        // the gained items.
        Hide(true);
    }
    #endregion
}
