/*
 * Popup for a one-time purchase offer tied to the player's registration time. Show(excel) fills
 * the background image, description, original and sale prices, a timer for the window from
 * registerTime to registerTime plus timeAfterRegister, and a grid of item cells with
 * press-and-hold tooltips, then opens the panel. Buying first asks the server to check the offer.
 * Success hands the payment entry to the main UI manager; failure shows the result code, closes
 * the popup and passes the entry back to the main-page button so it rechecks itself.
 */
using UnityEngine;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.XOperation;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;

public class UI_RegisterPurchasePopup : MultiUIPopUpPanel
{
    public PaymentExcelEntity excel;

    public Image imgBG;
    public UI_XOperation_Timer timer;
    public Text txtDesc;
    public Text txtOriPrice;
    public Text txtOnsalePrice;
    public GridLayoutGroup gridItems;

    private static UI_RegisterPurchasePopup m_instance;

    public static UI_RegisterPurchasePopup Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_RegisterPurchasePopup>();
            }
            return m_instance;
        }
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public void Show(PaymentExcelEntity excel)
    {
        this.excel = excel;

        // A picture value starting with "http" is downloaded through a coroutine on the shared
        // runner; any other value loads a bundled picture by name.
        if (excel.picture.StartsWith("http") == true)
        {
            ImageLoader.loadImageFromWWW(CoroutineRunner.Instance, imgBG, excel.picture);
        }
        else
        {
            imgBG.sprite = ImageLoader.LoadOtherPic(excel.picture);
        }

        txtDesc.text = excel.description;
        // Concatenating with "" turns each price into text.
        txtOriPrice.text = "" + excel.oriCashPaid;
        txtOnsalePrice.text = "" + excel.cashPaid;

        // This builds the same window string as the main-page button, so both timers share the
        // same open and close times.
        string openTime = DataManager.Instance.GetPlayerData.playerDBEntity.registerTime.ToString("yyyy-MM-dd HH-mm-ss");
        string closeTime = (DataManager.Instance.GetPlayerData.playerDBEntity.registerTime.Add(excel.timeAfterRegister)).ToString("yyyy-MM-dd HH-mm-ss");
        string s = string.Format("Open:OneTime:{0}:0-0-0-0;Close:OneTime:{1}:0-0-0-0", openTime, closeTime);
        XOperationBase xOperationBase = new XOperationBase
        {
            key = int.MaxValue,
            strWorkingTimeJudger = s,
            strDisplayTimeJudger = "ALL",
            isEnable = true,
        };
        xOperationBase.xOperationGenerator = new XOperationGenerator
        {
            isDisplayTime = true
        };

        timer.setData(xOperationBase);

        // Cells from an earlier call are cleared before one cell is built per entry in
        // basicItemGainList.
        MultiUIPanelBase.DestroyAllChildGameObject(gridItems.gameObject);
        foreach (var itemData in excel.basicItemGainList)
        {
            var itemObject = UI_PrefabLoader.Load(PrefabName.ItemObject, gridItems.gameObject, this.GetType()).GetComponent<ItemObject>();
            itemObject.setItem(itemData);
            itemObject.setDisplayParameter(true, true, true, true);
            // Pressing a cell shows its item tooltip and releasing closes all tooltips. No click
            // callback is set.
            itemObject.setCallback(null, onItemDown, onItemUp);
        }

        // The base Show runs only after every field has been filled.
        this.Show();
    }

    public void onClick_Buy()
    {
        // The offer is checked on the server before the payment flow starts; buyItemAfterResponse
        // decides what happens next.
        CheckRegisterPurchaseClientRequest clientRequest = new CheckRegisterPurchaseClientRequest(excel.id, buyItemAfterResponse);
        clientRequest.DoGOP_SendRequest();
    }

    private void buyItemAfterResponse(CheckRegisterPurchaseResponse response)
    {
        if (GOPResultCodeExtension.IsGeneralSuccsess(response.result))
        {
            UI_MainUIManager.Instance.handlePayment(excel);
        }
        else
        {
            TextAlertSystem.Instance.Show(response.result);
            this.Hide();
            // Passing the entry back reruns the button's availability check and resets its timer.
            UI_MainPagePanel.Instance.registerPurchaseButton.setData(excel);
        }
    }

    void onItemDown(ItemObject itemObj)
    {
        var container = itemObj.GetComponent<RectTransform>();
        var tip = NewToolTip.instance.getContent<NewToolTipContent_Item>();
        tip.item = itemObj.item;
        // Lists the sides the tooltip may be placed on relative to the pressed cell, ending with
        // the centre of the screen.
        NewToolTip.instance.Show(container, tip, new List<ToolTipSide> { ToolTipSide.Top, ToolTipSide.Right, ToolTipSide.Left, ToolTipSide.CenterOfRect, ToolTipSide.CenterOfScreen });
    }

    void onItemUp(ItemObject obj)
    {
        NewToolTip.instance.closeAll();
    }
}
