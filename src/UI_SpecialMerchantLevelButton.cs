/*
 * Button for a timed special merchant. It is visible only while the named merchant exists in the
 * player data, the player's VIP level is below the merchant's auto-refresh VIP level, and the
 * close time lies in the future. The close time is the merchant's last update time plus its open
 * duration. Each frame it shows the remaining time as minutes:seconds. A click on a closed
 * merchant shows a closed alert instead of running the base click checks.
 */
using UnityEngine;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System;
using UnityEngine.UI;

public class UI_SpecialMerchantLevelButton : UI_LevelButtonBase
{
    public Button button;
    public Text latestTimeText;

    public string MerchantName = string.Empty;

    protected override void Update()
    {
        base.Update();

        // Fallback text, used when the close time is not later than the synchronized time at this
        // point.
        string value = "000:00";
        if (checkExist())
        {
            MerchantDBEntity entity = DataManager.Instance.GetPlayerData.merchantDictionary[MerchantName];
            DateTime lastUpdateTime = entity.latestUpdateTime;
            TimeSpan open = entity.excelEntity.OpenTime;
            DateTime closeTime = lastUpdateTime.Add(open);
            if (closeTime > DataManager.Instance.GetPlayerData.synchronizedNowTime)
            {
                TimeSpan timeLeft = closeTime.Subtract(DataManager.Instance.GetPlayerData.synchronizedNowTime);
                // Minutes are total minutes, not wrapped at an hour. For example, 1 h 5 min 9 s
                // left gives TotalMinutes 65.15, which becomes "65:09". 125 min 7 s becomes
                // "125:07".
                value = Math.Floor(timeLeft.TotalMinutes).ToString("00") + ":" + timeLeft.Seconds.ToString("00");
            }
            latestTimeText.text = value;
            button.gameObject.SetActive(true);
        }
        else
        {
            button.gameObject.SetActive(false);
        }
    }
    protected bool checkExist()
    {
        if (DataManager.Instance != null && DataManager.Instance.GetPlayerData != null && DataManager.Instance.GetPlayerData.merchantDictionary != null && DataManager.Instance.GetPlayerData.merchantDictionary.ContainsKey(MerchantName))
        {
            MerchantDBEntity entity = DataManager.Instance.GetPlayerData.merchantDictionary[MerchantName];
            // For example, VIP 3 against an auto-refresh level of 5 passes to the time check,
            // while VIP 5 or above always returns false.
            if (DataManager.Instance.GetPlayerData.playerDBEntity.VIPLevelData.level < entity.excelEntity.autoRefreshVIPLevel)
            {
                DateTime lastUpdateTime = entity.latestUpdateTime;
                TimeSpan open = entity.excelEntity.OpenTime;
                DateTime closeTime = lastUpdateTime.Add(open);
                if (closeTime > DataManager.Instance.GetPlayerData.synchronizedNowTime)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public override void onClick()
    {
        if (!checkExist())
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.MerchantIsClosed, 1.5f);
        }
        else
        {
            base.onClick();
        }
    }
}
