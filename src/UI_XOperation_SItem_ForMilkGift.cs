/*
 * Fills a list entry for a milk gift or weighted gift from a tuple the caller prepares: item1 is
 * the main sprite and item4 the name, with a null name shown as empty. After the base setup it
 * points the countdown at a record. For weighted gifts that is the gift record whose id matches
 * the parsed leftPic; otherwise it is the player's personal milk gift record.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_XOperation_SItem_ForMilkGift : UI_XOperation_SItem
{
    private MilkGiftPackageRecord record;
    private List<MilkGiftItemRecord> itemList;
    private Dorvimex.Game.Entity.MilkGiftItemRecord mainItem;

    public Image imgMilkGiftMain;
    public Text txtMilkGiftName;

    public MilkGiftTimer milkTimer;

    public DorvimexTuple<Sprite, Sprite, Sprite, string> dataTuple = new DorvimexTuple<Sprite, Sprite, Sprite, string>();

    public void setData(Dorvimex.Game.XOperation.XOperationBase data, System.Action<UI_XOperation_SItem> callback, MilkGiftPackageRecord record, List<MilkGiftItemRecord> itemList, DorvimexTuple<Sprite, Sprite, Sprite, string> dataTuple)
    {
        setData(data, callback);
        this.onClickSItem_Callback = callback;
        this.record = record;
        this.itemList = itemList;
        this.dataTuple = dataTuple;
        imgMilkGiftMain.sprite = dataTuple.item1;
        if (dataTuple.item4 != null)
        {
            txtMilkGiftName.text = dataTuple.item4;
        }
        else
        {
            txtMilkGiftName.text = string.Empty;
        }

        if (data.opeationType == XOpeartionType.WeightedGift)
        {
            // int.Parse throws if leftPic is not a number; Find returns null when no gift has that
            // id, and that null is passed on to the timer.
            var w = DataManager.Instance.GetPlayerData.weightedGiftList.Find(x => (int)x.weightedGiftId == int.Parse(data.leftPic));
            milkTimer.SetData(w);
        }
        else
        {
            milkTimer.SetData(DataManager.Instance.GetPlayerData.milkGiftPersonalRecord);
        }
    }
}
