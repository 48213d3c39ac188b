/*
 * Shows the countdown label for one event entry. setData picks the time judger: for a working
 * player-constrained event, the judger of its first time-based constraint; otherwise, the event's
 * own judger. For constrained events it also writes an initial label right away. Each frame,
 * Update reads the event's status at the synchronized server time and recomputes the next close or
 * open event only when that status changes. It then shows a days-plus-clock countdown, a
 * no-end-time label or an already-ended label, and hides the label when no event or judger is set
 * or when a working event is not marked to show time.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using Dorvimex.Core.DataStructures;


public class UI_XOperation_Timer : MonoBehaviour
{
    public Image imgBack;
    public Text txtTime;

    [HideInInspector]
    public Dorvimex.Game.XOperation.XOperationBase data;
    [HideInInspector]
    public DateTimeJudger workingTimeJudger;

    [HideInInspector]
    private Dorvimex.Game.Utilities.XOperationStatus prevStatus;
    [HideInInspector]
    private DorvimexTuple<System.DateTime, string> nextCloseEvent;
    [HideInInspector]
    private DorvimexTuple<System.DateTime, string> nextOpenEvent;

    public Color colorWorking;
    public Color colorWorkingNearEnd;
    public Color colorNotStart;
    public Color colorAlreadyEnd;

    /// <summary>
    /// Resets prevStatus to NotEnable so the first Update after this call, with any other status,
    /// recomputes the next close or open event.
    /// </summary>
    public void setData(Dorvimex.Game.XOperation.XOperationBase data)
    {
        this.data = data;
        this.workingTimeJudger = null;
        // Player-constrained events may take their end time from the first time-based constraint.
        // The judger chosen here is kept; data.workingTimeJudger is used only when none is chosen.
        if (data.isPlayerConstraint)
        {
            Dorvimex.Game.Utilities.XOperationStatus xpstatus = data.getOperationStatus(DataManager.Instance.GetPlayerData.synchronizedNowTime, DataManager.Instance.GetPlayerData);
            if (xpstatus == Dorvimex.Game.Utilities.XOperationStatus.Working)
            {
                bool isTimeIssue = false;
                foreach (Dorvimex.Game.Entity.ConstraintExcelEntity ex in data.constraintList)
                {
                    if (ex.isTimeIssue)
                    {
                        isTimeIssue = true;
                        workingTimeJudger = ex.getDateTimeJudger(DataManager.Instance.GetPlayerData);
                        break;
                    }
                }
                // A working constrained event with no time-based constraint has no end to count
                // down to, so it is labelled as not ending.
                if (!isTimeIssue)
                {
                    txtTime.text = PanelContentExcelManager.GetContentText("XO_NotEndTime");
                    txtTime.color = colorWorking;
                }
            }
            else if (xpstatus == Dorvimex.Game.Utilities.XOperationStatus.Display)
            {
                txtTime.color = colorAlreadyEnd;
                txtTime.text = PanelContentExcelManager.GetContentText("XO_AlreadyEnd");
            }
            else if (xpstatus == Dorvimex.Game.Utilities.XOperationStatus.NotDisplay ||
                xpstatus == Dorvimex.Game.Utilities.XOperationStatus.NotEnable)
            {
                txtTime.color = colorAlreadyEnd;
                txtTime.text = PanelContentExcelManager.GetContentText("XO_AlreadyEnd");
            }
        }

        // Falls back to the event's own judger when no constraint judger was chosen.
        if (this.workingTimeJudger == null)
        {
            this.workingTimeJudger = data.workingTimeJudger;
        }
        this.prevStatus = Dorvimex.Game.Utilities.XOperationStatus.NotEnable;
    }

    private void Update()
    {
        bool isTimeShow = false;
        if (data != null)
        {
            if (workingTimeJudger != null)
            {
                DateTime nowTime = DataManager.Instance.GetPlayerData.synchronizedNowTime;
                Dorvimex.Game.Utilities.XOperationStatus status = data.getOperationStatus(nowTime, DataManager.Instance.GetPlayerData);
                if (status == Dorvimex.Game.Utilities.XOperationStatus.Working)
                {
                    isTimeShow = data.isDisplayTime;
                    // The close event is cached across frames and fetched again only when the
                    // status changes.
                    if (this.prevStatus != status)
                    {
                        this.nextCloseEvent = this.workingTimeJudger.getNextCloseEvent(nowTime);
                    }

                    // Only an event tagged "Close" gives a countdown; any other tag, or no event,
                    // falls through to the no-end-time label.
                    if (nextCloseEvent != null && nextCloseEvent.item2 == "Close")
                    {
                        var t = nextCloseEvent.item1.Subtract(nowTime);
                        string strDays = nextCloseEvent.item1.Subtract(nowTime).Days.ToString();

                        string strTime = TimeStringConvertor.TimeSpanToFormat_HH_mm_ss(nextCloseEvent.item1.Subtract(nowTime));

                        // The first slot gets the whole days left; the full remaining span is also
                        // passed to TimeSpanToFormat_HH_mm_ss, whose output fills the second slot.
                        txtTime.text = string.Format(PanelContentExcelManager.GetContentText("XO_EndAfterTime"), strDays, strTime);


                        // More than one full day left keeps the working colour; one day or less,
                        // for example 23 hours, switches to the near-end colour.
                        if (nextCloseEvent.item1.Subtract(nowTime).TotalDays > 1)
                        {
                            txtTime.color = colorWorking;
                        }
                        else
                        {
                            txtTime.color = colorWorkingNearEnd;
                        }
                    }
                    else
                    {
                        txtTime.text = PanelContentExcelManager.GetContentText("XO_NotEndTime");
                        txtTime.color = colorWorking;
                    }
                }
                else if (status == Dorvimex.Game.Utilities.XOperationStatus.Display)
                {
                    isTimeShow = data.isDisplayTime;
                    txtTime.text = string.Empty;
                    if (this.prevStatus != status)
                    {
                        // The next open time comes from the event's own judger, not from the one
                        // chosen in setData.
                        this.nextOpenEvent = data.workingTimeJudger.getNextOpenEvent(nowTime);
                    }

                    if (nextOpenEvent != null && nextOpenEvent.item2 == "Open")
                    {
                        var t = nextOpenEvent.item1.Subtract(nowTime);
                        string strDays = nextOpenEvent.item1.Subtract(nowTime).Days.ToString();
                        string strTime = TimeStringConvertor.TimeSpanToFormat_HH_mm_ss(nextOpenEvent.item1.Subtract(nowTime));
                        txtTime.color = colorNotStart;
                        txtTime.text = string.Format(PanelContentExcelManager.GetContentText("XO_StartAfterTime"), strDays, strTime);
                    }
                    else
                    {
                        txtTime.color = colorAlreadyEnd;
                        txtTime.text = PanelContentExcelManager.GetContentText("XO_AlreadyEnd");
                    }

                    // A displayed event not marked to show time is still shown, with the
                    // already-ended label replacing any start countdown.
                    if (!isTimeShow)
                    {
                        isTimeShow = true;
                        txtTime.color = colorAlreadyEnd;
                        txtTime.text = PanelContentExcelManager.GetContentText("XO_AlreadyEnd");
                    }

                }
                else
                {
                    // Any other status, such as NotDisplay or NotEnable, shows the already-ended
                    // label.
                    isTimeShow = true;
                    txtTime.color = colorAlreadyEnd;
                    txtTime.text = PanelContentExcelManager.GetContentText("XO_AlreadyEnd");
                }
                this.prevStatus = status;
            }

        }

        // Reached every frame, so visibility follows isTimeShow; with no event or judger set, both
        // the background and the text are hidden.
        if (this.imgBack != null)
        {
            this.imgBack.gameObject.SetActive(isTimeShow);
        }

        if (this.txtTime != null)
        {
            this.txtTime.gameObject.SetActive(isTimeShow);
        }
    }
}
