/*
 * Shows one tier of an accumulated-payment event: the player's total paid, the tier's target, the
 * reward icons that fit in the slots, and one of three looks (claimed, claimable or not yet
 * reached). initData stores the event, tier data and record and fills the reward slots once. reset
 * can be called again with a newer record to update the numbers and the state. Pressing a reward
 * icon shows its tooltip, and releasing it closes all tooltips.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.XOperation;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class XOP_AccumPayment_SItem : MonoBehaviour {

    public Image imgMain;
    public ItemObject itemDisplay;
    public ItemObject itemPrice;
    public Text txtCurrentValue;
    public Text txtTargetValue;

    public Sprite sprMainNotYet;
    public Sprite sprMainAbleFinish;
    public Sprite sprMainFinish;

    public GameObject areaNotYet;
    public GameObject areaAbleFinish;
    public GameObject areaFinish;

    XOperationBase xOperationBase;
    AccumPaymentMainExcelEntity mainExcel;
    Dorvimex.Game.Entity.XOperation_AccumPayment_Record record;
    AccumPaymentSubExcelEntity subExcel;

    public List<ItemObject> itemGainItem = new List<ItemObject>();

    public Color colorCurrentNotYet = Color.red;
    public Color colorCurrentAbleFinish = Color.white;
    public Color colorCurrentFinish = Color.white;

    public void initData(XOperationBase xOperationBase, AccumPaymentMainExcelEntity mainExcel, Dorvimex.Game.Entity.XOperation_AccumPayment_Record record, AccumPaymentSubExcelEntity subExcel)
    {
        this.xOperationBase = xOperationBase;
        this.mainExcel = mainExcel;
        this.record = record;
        this.subExcel = subExcel;


        // All slots are hidden first so slots left over from a tier with more rewards do not stay
        // visible; rewards beyond the slot count are skipped, so 5 rewards in 4 slots show the
        // first 4.
        foreach (var item in this.itemGainItem)
        {
            item.gameObject.SetActive(false);
        }

        int index = 0;
        foreach (var item in subExcel.gainItemList)
        {
            if (index < this.itemGainItem.Count)
            {
                this.itemGainItem[index].gameObject.SetActive(true);
                this.itemGainItem[index].setItem(item);
                this.itemGainItem[index].setCallback(null, onDown_Item, onUp_Item);
            }
            index++;
        }

        reset(record);
    }

    /// <summary>
    /// A null record counts as nothing paid and nothing claimed, so any tier with a positive subId
    /// shows as not yet reached.
    /// </summary>
    public void reset(Dorvimex.Game.Entity.XOperation_AccumPayment_Record record)
    {
        this.record = record;
        int currentPayment = 0;
        if (record != null)
        {
            currentPayment = record.totalPayment;
        }
        this.txtCurrentValue.text = currentPayment.ToString();
        this.txtTargetValue.text = this.subExcel.totalPayment.ToString();


        int maxBonus = 0;
        int lastBonus = 0;
        if (record != null)
        {
            lastBonus = record.aquireSubId;
            maxBonus = record.maxBonusShouldGet;
        }

        // Tiers are compared by subId: up to the last claimed id they are finished, and up to the
        // highest id the payment qualifies for they are claimable. With last claimed 2 and max 4,
        // for example, tier 3 is claimable and tier 5 is not yet reached.
        if (this.subExcel.subId <= lastBonus)
        {
            setFinish();
        }
        else if (this.subExcel.subId <= maxBonus)
        {
            setAbleFinish();
        }
        else
        {
            setNotYet();
        }
    }

    /// <summary>
    /// Each of the three state setters swaps the main sprite and the current-value colour and turns
    /// on exactly one of the three areas.
    /// </summary>
    public void setFinish()
    {
        imgMain.sprite = sprMainFinish;
        this.txtCurrentValue.color = colorCurrentFinish;
        this.areaFinish.SetActive(true);
        this.areaAbleFinish.SetActive(false);
        this.areaNotYet.SetActive(false);
    }

    public void setAbleFinish()
    {
        imgMain.sprite = sprMainAbleFinish;
        this.txtCurrentValue.color = colorCurrentAbleFinish;
        this.areaFinish.SetActive(false);
        this.areaAbleFinish.SetActive(true);
        this.areaNotYet.SetActive(false);
    }

    public void setNotYet()
    {
        imgMain.sprite = sprMainNotYet;
        this.txtCurrentValue.color = colorCurrentNotYet;
        this.areaFinish.SetActive(false);
        this.areaAbleFinish.SetActive(false);
        this.areaNotYet.SetActive(true);
    }

    public void onDown_Item(ItemObject itemObj)
    {
        var item = itemObj.item;
        var rect = itemObj.GetComponent<RectTransform>();

        var content = NewToolTip.instance.getContent<NewToolTipContent_Item>();
        content.item = item;
        NewToolTip.instance.Show(rect, content,
            new List<ToolTipSide>() { ToolTipSide.Left, ToolTipSide.CenterOfRect, ToolTipSide.CenterOfScreen });

    }

    public void onUp_Item(ItemObject itemObj)
    {
        NewToolTip.instance.closeAll();
    }
}
