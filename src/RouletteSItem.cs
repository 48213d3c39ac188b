/*
 * Drives one selectable roulette entry. init stores its ids, data row and click callback, loads
 * the picture, and resets the reminder, highlight and timer to their idle state. setXOPData later
 * attaches or clears an operation and shows the timer only while one is set. A click hands the
 * whole item to the owner's callback, so the owner can read its ids and data.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.XOperation;

public class RouletteSItem : MonoBehaviour
{
    public Image imgMain;
    public Image imgHighLight;
    public UI_XOperation_Timer xopTimer;
    public string rouletteId { get; set; }
    public int xopId { get; set; }
    public XOperationBase xopBase;
    public RouletteExcelEntity excelData;
    public Action<RouletteSItem> onClickCallback;
    public GameObject reminder;

    public void init(string rouletteId, int xopId, RouletteExcelEntity excelData, Action<RouletteSItem> onClickCallback)
    {
        this.rouletteId = rouletteId;
        this.xopId = xopId;
        this.excelData = excelData;
        this.onClickCallback = onClickCallback;
        // A pic value beginning with "http" is fetched from the web through the shared coroutine
        // runner; any other value is loaded as a local picture.
        if(excelData.pic.StartsWith("http"))
        {
            ImageLoader.loadImageFromWWW(CoroutineRunner.Instance, imgMain, excelData.pic);
        }
        else
        {
            imgMain.sprite = ImageLoader.LoadOtherPic(excelData.pic);
        }

        refreshReminder();
        setHighlight(false);
        // Every init starts without an operation; the owner attaches one later through setXOPData.
        setXOPData(null);
    }

    public void setXOPData(XOperationBase xop)
    {
        xopBase = xop;
        if (xop == null)
        {
            xopTimer.gameObject.SetActive(false);
        }
        else
        {
            xopTimer.gameObject.SetActive(true);
            xopTimer.setData(xop);
        }
    }

    public void setHighlight(bool isHighLight)
    {
        imgHighLight.gameObject.SetActive(isHighLight);
    }

    public void onClick()
    {
        if (onClickCallback != null)
        {
            onClickCallback(this);
        }
    }

    public void refreshReminder()
    {
        if(reminder != null && excelData != null)
        {
            // The reminder shows when the player holds at least the alternative price quantity.
            // For example, holding 5 of that item against a required 3 shows it, and holding 2
            // hides it.
            reminder.SetActive(DataManager.Instance.GetPlayerData.getItemQuantity(excelData.alternativePrice.itemId) >= excelData.alternativePrice.quantity);
        }
    }
}
