/*
 * Button tied to the first operation of a given type on the player's server. When enabled, it
 * hides itself if no such operation is inside its display window; it never reactivates itself. On
 * click, a working operation fires `onSuccessEvent`. An operation still in its display phase shows
 * how long until it opens. Otherwise the activity is reported as finished.
 */
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class UI_XOButton : MonoBehaviour
{
    public XOpeartionType operationType = XOpeartionType.RealPVP;
    public UnityEvent onSuccessEvent;
    

    void OnEnable()
    {
        updateByMain();
    }


    public virtual void updateByMain()
    {
        List<XOperationBase> xopList = XOperationBaseManager.Instance.GetAllByType(operationType, DataManager.Instance.GetPlayerData.playerDBEntity.serverId);
        // Matching is by display time only, so an operation that is shown but not yet working
        // keeps the button visible.
        XOperationBase target = xopList.Find((XOperationBase xop) => {
            return xop.displayTimeJudger.isAvalibleInTime(DataManager.Instance.GetPlayerData.synchronizedNowTime);
        });
        if (target == null)
        {
            gameObject.SetActive(false);
        }
    }

    public virtual void onClick()
    {
        List<XOperationBase> xopList = XOperationBaseManager.Instance.GetAllByType(operationType, DataManager.Instance.GetPlayerData.playerDBEntity.serverId);
        XOperationBase target = xopList.Find((XOperationBase xop) => {
            return xop.getOperationStatus(DataManager.Instance.GetPlayerData.synchronizedNowTime, DataManager.Instance.GetPlayerData) == XOperationStatus.Working;
        });
        if (target != null)
        {
            onSuccessEvent.Invoke();
        }
        else
        {

            // Reached only when no operation is Working. It looks for one in its Display phase to
            // report a countdown.
            XOperationBase displayTarget = xopList.Find((xop) => {
                return xop.getOperationStatus(DataManager.Instance.GetPlayerData.synchronizedNowTime, DataManager.Instance.GetPlayerData) == XOperationStatus.Display;

            });
            string contentText = string.Empty;
            if (displayTarget != null)
            {
                // The countdown is measured from the synchronized time to the start of the next
                // opening window of the working-time judger.
                TimeSpan diff = displayTarget.workingTimeJudger.getNextOpenEvent(DataManager.Instance.GetPlayerData.synchronizedNowTime).item1 - DataManager.Instance.GetPlayerData.synchronizedNowTime;
                // One day or more is shown in whole days, rounded down, so 2.7 days displays as 2.
                // Anything shorter uses an HH:mm:ss string.
                if (diff.TotalDays >= 1)
                {
                    contentText = PanelContentExcelManager.GetContentText("Activity_OpenMoreThanOneDay");
                    contentText = string.Format(contentText, Mathf.FloorToInt((float)diff.TotalDays));
                }
                else
                {
                    contentText = PanelContentExcelManager.GetContentText("Activity_OpenLessThanOneDay");
                    contentText = string.Format(contentText, TimeStringConvertor.TimeSpanToFormat_HH_mm_ss(diff));

                }
                TextAlertSystem.Instance.Show(TextAlertMessageType.Alert, contentText, 1.5f);
            }
            else
            {
                contentText = PanelContentExcelManager.GetContentText("Activity_AlreadyFinish");
                TextAlertSystem.Instance.Show(TextAlertMessageType.Alert, contentText, 1.5f);
            }

        }
    }
}
