/*
 * Shows a daily payment operation: the next chest, how much of today's paid amount counts toward
 * it, the final chest, and a grid with a row for each daily chest. beforeSetData reads the
 * player's record for the operation, or has the factory create one, and picks the target chest
 * from the record's day count. The acquire request sends that target's dayCount, and a successful
 * reply reruns beforeSetData to redraw everything. afterSetData waits one frame before sizing the
 * panel around the description and the acquire area.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Core;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.XOperation;
using System.Collections;
using System.Linq;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Factory;


public class UI_XOperationSubPanel_Payment : UI_XOperationSubPanelBase
{
	/// <summary>
	/// The player's progress for this operation: days completed, today's paid amount and whether
	/// today's chest was taken. beforeSetData assigns it.
	/// </summary>
	Dorvimex.Game.Entity.XOperation_Payment_Record record;
	/// <summary>
	/// The chest the panel points at. onClick_AquireBonus sends its dayCount.
	/// </summary>
	Dorvimex.Game.XOperation.XOperation_Payment targetData;

	public RectTransform aquireArea;

	public GridLayoutGroup gridBonusDaily;

    public Text txtCurrentBonus;

	public Image imgCurrentBonus;

	public ItemObject currentBonus;

	public Text txtCurrentChest;

	public ItemObject finalBonus;

	public Text txtFinalChest;

	#region Override Function
	protected override void beforeSetData(XOperationBase data){
		XOperationStatus status = data.getOperationStatus(DataManager.Instance.GetPlayerData.synchronizedNowTime, DataManager.Instance.GetPlayerData);

		if(DataManager.Instance.GetPlayerData.paymentRecordTable.ContainsKey(data.key)){
			record=DataManager.Instance.GetPlayerData.paymentRecordTable [data.key];
		}else{
            record = DataFactoryBase.Instance.createXOpPaymentRecord(DataManager.Instance.GetPlayerData, data.key);
		}

        // The dayCount of the last enumerated table entry is used as the total number of daily
        // chests. Entry 0 is the final chest.
        int chestFinalDayCount =  data.paymentExtendTable.Last().Value.dayCount;
        if (record.currentDays >= chestFinalDayCount )
        {
            targetData = data.paymentExtendTable [0];
            txtFinalChest.text = chestFinalDayCount.ToString() + "/" + chestFinalDayCount.ToString();
        }else{
            // Before the end, the target is the entry after the current day. Example: a final
            // count of 7 and currentDays 3 select entry 4 and show "3/7". Once currentDays reaches
            // 7, entry 0 becomes the target and the text reads "7/7".
            targetData = data.paymentExtendTable [record.currentDays + 1];
            txtFinalChest.text = record.currentDays.ToString() + "/" + chestFinalDayCount.ToString();
        }
		if (targetData != null && targetData.bonusItems != null && targetData.bonusItems.Count > 0)
        {
            currentBonus.gameObject.SetActive(true);
            currentBonus.setItem(targetData.bonusItems[0]);
            currentBonus.setDisplayParameter(true, true, true, true);
            currentBonus.setCallback(null, DropItem_OnPointerDown, DropItem_OnPointerUp);
        }
        else
        {
            currentBonus.gameObject.SetActive(false);
        }

		// The final chest icon always shows the first bonus item of entry 0. Clicking it opens the
		// detail popup instead of a tooltip.
		if (data.paymentExtendTable.Count > 0)
        {
			finalBonus.gameObject.SetActive(true);
            finalBonus.setItem(data.paymentExtendTable[0].bonusItems[0]);
			finalBonus.setDisplayParameter(true, true, true, true);
			finalBonus.setCallback(onClick_FinalChest,null, null);
        }
        else
        {
			finalBonus.gameObject.SetActive(false);
        }

        // One past the final count means the final chest was taken. Exactly equal means every
        // daily chest is open and only the final one remains. Both cases blank the chest label.
        if (record.currentDays >= chestFinalDayCount+1)
        {
            txtCurrentBonus.text = PanelContentExcelManager.GetContentText("XO_Payment_FinalChestIsOpen");
            UI_Utility.ChangeImageMaterial(imgCurrentBonus, MaterialName.GreyScaleMat_GreyScale);
			txtCurrentChest.text = string.Empty;
        }
        else if (record.currentDays == chestFinalDayCount)
        {
            txtCurrentBonus.text = PanelContentExcelManager.GetContentText("XO_Payment_AllChestOpenGoToFinal");
            UI_Utility.ChangeImageMaterial(imgCurrentBonus, MaterialName.GreyScaleMat_Normal);
			txtCurrentChest.text = string.Empty;
        }
        else
        {
            // A dayCount of 0 labels the chest FINAL. Any other value is formatted into the Day
            // text.
            if (targetData.dayCount == 0)
            {
                txtCurrentChest.text = "FINAL";
            }
            else
            {
                txtCurrentChest.text = string.Format(PanelContentExcelManager.GetContentText("XO_Payment_DayX"), targetData.dayCount);
            }

            // Greyscale marks a chest that cannot be taken now. It is used when the chest was
            // already taken today, or when today's paid amount is below requireDiamond. Example:
            // 50 paid against 100 required shows the unfilled text with both numbers.
            if (record.isBonusGet)
            {
                txtCurrentBonus.text = PanelContentExcelManager.GetContentText("XO_Payment_TodayChestIsOpen");
                UI_Utility.ChangeImageMaterial(imgCurrentBonus, MaterialName.GreyScaleMat_GreyScale);

            }
            else if (record.todayPaymentValue < targetData.requireDiamond)
            {
                txtCurrentBonus.text = string.Format(PanelContentExcelManager.GetContentText("XO_Payment_TodayChestRequestNotFill"), record.todayPaymentValue, targetData.requireDiamond);
                UI_Utility.ChangeImageMaterial(imgCurrentBonus, MaterialName.GreyScaleMat_GreyScale);

            }
            else
            {
                txtCurrentBonus.text = string.Format(PanelContentExcelManager.GetContentText("XO_Payment_TodayChestRequestIsFill"), record.todayPaymentValue, targetData.requireDiamond);
                UI_Utility.ChangeImageMaterial(imgCurrentBonus, MaterialName.GreyScaleMat_Normal);
            }

        } 







        // When the operation is not working, only the text is replaced. The icon keeps the
        // material chosen above.
        if (status != XOperationStatus.Working)
        {
            txtCurrentBonus.text = PanelContentExcelManager.GetContentText("XO_Mission_OperationNotWorking");
        }

        // Old rows are removed first so that a rerun, such as after a successful acquire, does not
        // stack duplicates.
        MultiUIPanelBase.DestroyAllChildGameObject(gridBonusDaily.gameObject);

		#region 加入每日儲值記錄表


		foreach(KeyValuePair<int, XOperation_Payment> a in data.paymentExtendTable)
		{

			// Key 0 is the final chest, which finalBonus already shows, so it gets no daily row.
			if(a.Key != 0)
			{
				GameObject instanceSItem = UI_PrefabLoader.Load(typeof(XOperationPayment_SItem).ToString(), gridBonusDaily.gameObject,this.GetType());
				XOperationPayment_SItem sitem = instanceSItem.GetComponent<XOperationPayment_SItem>();
				sitem.setData(data,a.Value, record, onClick_DailyChest);
			}
				
		}

		#endregion





    }

    protected override void afterSetData(XOperationBase data)
    {
        CoroutineRunner.Instance.StartCoroutine(afterSetData_WaitOneFrame(data));
    }

    IEnumerator afterSetData_WaitOneFrame(XOperationBase data)
    {
        //Change RectTransform Height
        yield return null;
		// Places aquireArea under the panel's current height plus the description height, then
		// adds the area's own height. Example: a panel of 200, a description of 80 and an area of
		// 150 put the area at y -280 and make the panel 430. The sum starts from the current size,
		// so each run adds to it.
		float descHeight = txtDesc.GetComponent<RectTransform>().sizeDelta.y;
        float newHeight = rectTransform.sizeDelta.y + descHeight;

		aquireArea.localPosition = new Vector3(aquireArea.localPosition.x, -1f * newHeight, aquireArea.localPosition.z);
		newHeight += aquireArea.sizeDelta.y;

		rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, newHeight);
    }
    #endregion

	public void onClick_FinalChest(ItemObject itemObject){
		UI_XOperation_PaymentDetail_PopUp.Instance.Show(txtFinalChest.text,data.paymentExtendTable[0],PanelContentExcelManager.GetContentText("XO_Payment_ClickFinalChest"));
	}


    #region Particular Function
    public void onClick_AquireBonus()
    {
        // Requests the reward for the current target chest, identified by its dayCount.
        XOpAquirePaymentClientRequest request = new XOpAquirePaymentClientRequest(data.generator_key, targetData.dayCount, afterAquireBonus);
        request.doGopSendRequest();
    }

    void afterAquireBonus(XOpAquirePaymentBonusResponse response)
    {
        // On success the panel is rebuilt from player data before the reward popup opens. The
        // popup lists the items of the entry whose key the reply gives in aqurieDays. A failed
        // reply shows nothing.
        if(response.resultCode.IsGeneralSuccsess())
        {
            beforeSetData(data);
            UI_GetItemPopUp.Instance.Show(data.paymentExtendTable[response.aqurieDays].bonusItems, string.Empty);
        }
	}
		
	public void onClick_DailyChest(XOperationPayment_SItem sitem){
		// The popup description is formatted with the row chest's requireDiamond.
		UI_XOperation_PaymentDetail_PopUp.Instance.Show(sitem.txtDayCount.text,sitem.paymentData,string.Format(PanelContentExcelManager.GetContentText("XO_Payment_ClickDailyChest"),sitem.paymentData.requireDiamond));
	}
    #endregion

    #region ItemObject Callback
    public void DropItem_OnPointerDown(ItemObject itemObj)
    {
        RectTransform itemRT = itemObj.GetComponent<RectTransform>();
        NewToolTipContent_Item itemToolTipContent = NewToolTip.instance.getContent<NewToolTipContent_Item>();
        itemToolTipContent.item = itemObj.item;
        // Preferred sides in order: right of the item, left, centred on it, then the screen
        // centre.
        NewToolTip.instance.Show(
            itemRT,
            itemToolTipContent,
            new List<ToolTipSide>() { ToolTipSide.Right, ToolTipSide.Left, ToolTipSide.CenterOfRect, ToolTipSide.CenterOfScreen }
        );
    }
    public void DropItem_OnPointerUp(ItemObject itemObj)
    {
        NewToolTip.instance.closeAll();
    }
    #endregion
}
