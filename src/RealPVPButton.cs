/*
 * Refreshes the real-time PvP button every frame from the synchronized player time. The label
 * shows either a countdown to the next opening or the open text, and isOpen records which state
 * was shown.
 */
using System;
using UnityEngine;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using UnityEngine.UI;

public class RealPVPButton : MonoBehaviour
{

    public Text timeText;
    public GameObject lockPic;

    private bool isOpen;

    public void onClick()
    {
        if (isOpen)
        {
            UI_MainPagePanel.Instance.OnClickRealPVP();
        }
        else
        {
            UI_MainPagePanel.Instance.OnClickRealPVP();
        }
    }

    // Update is called once per frame
    void Update()
    {
        DateTime currentTime = DataManager.Instance.GetPlayerData.synchronizedNowTime;
        DateTime midTime = currentTime.Add(GameDefinitions.Instance.REAL_PVP_OPEN_TIME.timeInterval);
        DorvimexTuple<DateTime, String> pvpOpenTimeStamp;
        DorvimexTuple<DateTime, String> pvpCloseTimeStamp;
        // Both schedules are queried over the same window, from now to now plus the open
        // schedule's interval. An open timestamp earlier than the close timestamp is treated as
        // the closed state.
        GameDefinitions.Instance.REAL_PVP_OPEN_TIME.getLastEvent(currentTime, midTime, out pvpOpenTimeStamp);
        GameDefinitions.Instance.REAL_PVP_CLOSE_TIME.getLastEvent(currentTime, midTime, out pvpCloseTimeStamp);
        if (DateTime.Compare(pvpOpenTimeStamp.item1, pvpCloseTimeStamp.item1) < 0)
        {

            TimeSpan timeInterval = pvpOpenTimeStamp.item1.Subtract(currentTime);

            timeText.color = Color.white;
            timeText.text = string.Format(
                PanelContentExcelManager.GetContentText("RealPvPButtonCloseContent"),
                timeInterval.ToString().Substring(0, 8) );
            isOpen = false;
            lockPic.SetActive(false);
        }
        else
        {
            timeText.color = Color.red;
            timeText.text = string.Format(
                PanelContentExcelManager.GetContentText("RealPvPButtonOpenContent") );
            isOpen = true;
            lockPic.SetActive(false);
        }
    }

}
