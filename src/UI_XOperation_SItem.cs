/*
 * Shows one event entry in a list. setData stores the event and click callback, then loads its
 * picture: from the web when the picture name starts with "http", otherwise from local assets. It
 * also hands the event to the optional timer and updates the reminder badge. OnClickSItem passes
 * the item itself back to the stored callback, and setSelected toggles up to two highlight
 * objects. The subclasses reuse setData and then fill their own fields.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.XOperation;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UI_XOperation_SItem : MonoBehaviour
{
    public UnityEngine.UI.Image imgMain;
    public UI_XOperation_Timer timer;

    [HideInInspector]
    public Dorvimex.Game.XOperation.XOperationBase data;
    [HideInInspector]
    public System.Action<UI_XOperation_SItem> onClickSItem_Callback;

    [HideInInspector]
    public Dorvimex.Game.Utilities.XOperationStatus prevStatus;
    [HideInInspector]
    public DorvimexTuple<System.DateTime, string> nextCloseEvent;
    [HideInInspector]
    public DorvimexTuple<System.DateTime, string> nextOpenEvent;

    public UnityEngine.GameObject selectingObject;
    public UnityEngine.GameObject selectingObject2;
    public UnityEngine.GameObject reminder;

    /// <summary>
    /// Must run before OnClickSItem or refreshReminder use the stored data; imgMain, timer and
    /// reminder are each optional and are skipped when unassigned.
    /// </summary>
    public void setData(Dorvimex.Game.XOperation.XOperationBase data, System.Action<UI_XOperation_SItem> callback)
    {
        this.data = data;
        this.onClickSItem_Callback = callback;
        if (imgMain != null)
        {
            if (data.pic.StartsWith("http"))
            {
                ImageLoader.loadImageFromWWW(CoroutineRunner.Instance, imgMain, data.picPath);
            }
            else
            {
                imgMain.sprite = ImageLoader.LoadOtherPic(data.picPath);
            }
        }

        this.prevStatus = Dorvimex.Game.Utilities.XOperationStatus.NotEnable;        
        if (timer != null)
        {
            timer.setData(data);
        }
        
        refreshReminder();
    }

    public void OnClickSItem()
    {
        if (onClickSItem_Callback != null)
        {
            onClickSItem_Callback(this);
        }
    }

    public virtual void setSelected(bool selected)
    {
        if (selectingObject != null)
        {
            selectingObject.SetActive(selected);
        }

        if (selectingObject2 != null)
        {
            selectingObject2.SetActive(selected);
        }
    }

    /// <summary>
    /// Can be called again later to re-read the badge state for the stored event from XDataHelper.
    /// </summary>
    public void refreshReminder()
    {
        if (this.reminder != null)
        {
            bool haveNotification = XDataHelper.getReminderStatus(data);
            this.reminder.gameObject.SetActive(haveNotification);
        }
    }
}
