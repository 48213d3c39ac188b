/*
 * Shows an accumulated-payment operation as a grid of reward rows plus a collect-all button.
 * beforeSetData looks up the main table entry and the player's record for this operation and
 * entry. It rebuilds one row per sub entry and calls refreshData, which sets the button and resets
 * every row against the current record. afterSetData waits one frame, then grows the panel by the
 * grid's height. onClick_GetAll sends a collect request; on success it shows the gained items and
 * refreshes again from the popup callback.
 */
using System.Collections;
using System.Collections.Generic;

using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_XOperationSubPanel_AccumPayment : UI_XOperationSubPanelBase
{
    public GridLayoutGroup sitemGrid;
    public Text txtRefreshRule;
    public Button btnGetAll;

    /// <summary>
    /// Main table entry for this operation, set in beforeSetData; refreshData and onClick_GetAll
    /// read its mainId.
    /// </summary>
    public AccumPaymentMainExcelEntity mainExcel;
    /// <summary>
    /// Rows built in beforeSetData; the list is cleared together with the grid's children, so it
    /// always matches the rows on screen.
    /// </summary>
    private List<XOP_AccumPayment_SItem> sItemList = new List<XOP_AccumPayment_SItem>();

    protected override void beforeSetData(Dorvimex.Game.XOperation.XOperationBase data)
    {
        PlayerData playData = DataManager.Instance.GetPlayerData;
        // Any missing piece returns early, leaving the grid, the rows and mainExcel as the
        // previous call left them.
        if (data == null) { return; }
        if (data.opeationType != XOpeartionType.AccumPayment) { return; }
        if (data.accumPaymentData == null) { return; }

        mainExcel = DataWithIDManager<AccumPaymentMainExcelEntity, int>.Instance.GetDataByID(data.accumPaymentData.accumMainId);
        if (mainExcel == null) { return; }

        XOperation_AccumPayment_Record record = null;
        // The record stays null when the player has no table for this operation key or no entry
        // for this main ID; rows then get null.
        if (playData.accumPaymentTable.ContainsKey(data.key) && playData.accumPaymentTable[data.key].ContainsKey(mainExcel.mainId))
        {
            record = playData.accumPaymentTable[data.key][mainExcel.mainId];
        }

        // Old rows are destroyed and forgotten first, so repeated setData calls do not stack rows.
        MultiUIPanelBase.DestroyAllChildGameObject(sitemGrid.gameObject);
        sItemList.Clear();
        foreach (AccumPaymentSubExcelEntity subExcel in mainExcel.subExcels.Values)
        {
            GameObject newObj = UI_PrefabLoader.Load(typeof(XOP_AccumPayment_SItem).ToString(), sitemGrid.gameObject, this.GetType());
            XOP_AccumPayment_SItem sitem = newObj.GetComponent<XOP_AccumPayment_SItem>();
            sitem.initData(data, mainExcel, record, subExcel);
            sItemList.Add(sitem);
        }
        // Called only after the rows exist, so every new row is reset against the current record
        // at once.
        this.refreshData();
    }

    protected override void afterSetData(Dorvimex.Game.XOperation.XOperationBase data)
    {
        CoroutineRunner.Instance.StartCoroutine(this.afterSetData_WaitOneFrame(data));
    }

    IEnumerator afterSetData_WaitOneFrame(Dorvimex.Game.XOperation.XOperationBase data)
    {
        // Waiting one frame lets the grid layout compute its size before it is read. The grid
        // height is added to the current panel height, so each call grows the panel again.
        yield return null;
        this.rectTransform.sizeDelta = new Vector2(this.rectTransform.sizeDelta.x, this.rectTransform.sizeDelta.y + this.sitemGrid.GetComponent<RectTransform>().sizeDelta.y);
    }

    public void refreshData()
    {
        PlayerData playData = DataManager.Instance.GetPlayerData;
        XOperation_AccumPayment_Record record = null;
        if (playData.accumPaymentTable.ContainsKey(data.key) && playData.accumPaymentTable[data.key].ContainsKey(mainExcel.mainId))
        {
            record = playData.accumPaymentTable[data.key][mainExcel.mainId];
        }

        // No record means nothing is collectable yet, so the button is disabled.
        if (record == null)
        {
            this.btnGetAll.interactable = false;
        }
        else
        {
            // The button is enabled only while the acquired count is below the amount that should
            // be collectable. For example, aquireSubId 2 with maxBonusShouldGet 4 enables it,
            // while 4 and 4 disables it.
            if (record.aquireSubId < record.maxBonusShouldGet)
            {
                this.btnGetAll.interactable = true;
            }
            else
            {
                this.btnGetAll.interactable = false;
            }
        }

        // Rows are reset even when the record is null, so they can show the uncollected state.
        foreach (XOP_AccumPayment_SItem sitem in this.sItemList)
        {
            sitem.reset(record);
        }
    }

    public void onClick_GetAll()
    {
        // Sends nothing until setData has run with valid accumulated-payment data.
        if (this.data != null && this.mainExcel != null)
        {
            XOpAquireAccumPayment_ClientRequest request = new XOpAquireAccumPayment_ClientRequest(this.data.key, this.mainExcel.mainId, delegate(XOpAquireAccumPaymentResponse response)
            {
                if (response.resultCode.IsGeneralSuccsess())
                {
                    // Resources and rows are refreshed from the popup's last callback rather than
                    // right away.
                    UI_ConfirmOnlyPopUp.Instance.Show("DailyConfirm_Title", response.gainItems, null, delegate {
                        UI_MainUIManager.Instance.RenewResourcesPanelAction();
                        refreshData();
                    });
                }
                else
                {
                    // On failure only the result code is shown, and the panel keeps its current
                    // state.
                    TextAlertSystem.Instance.Show(response.resultCode);
                }
            });
            request.doGopSendRequest();
        }
    }
}
