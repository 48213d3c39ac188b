/*
 * Holds one gacha entry with its operation and hands itself to the stored callback on click. A
 * click before setCallback does nothing.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.XOperation;
using Dorvimex.SevenSouls.Utilities.Localization;
using System;
using UnityEngine;
using UnityEngine.UI;

public class XOperationGacha_SItem : MonoBehaviour
{
    public XOperationBase baseData;
    public XOperation_Gacha gachaData;
    public Action<XOperationGacha_SItem> callback;

    public void setData(XOperationBase baseData, XOperation_Gacha data)
    {
        this.baseData = baseData;
        this.gachaData = data;
    }

    public void setCallback(Action<XOperationGacha_SItem> callback)
    {
        this.callback = callback;
    }

    public void onClick()
    {
        if (callback != null)
        {
            callback(this);
        }
    }
}
