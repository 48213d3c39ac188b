/*
 * Claims the login reward for one day of a seven-day event. check requires reward data for that
 * day, requires that the day is not already in the player's claimed days, and requires that enough
 * calendar days have passed since registration. execute runs check, grants the day's item through
 * GainItemGOP, and stores the granted item in gainItem.
 */
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Factory;
using Dorvimex.Game.Utilities;
using System;
using System.Linq;

public class LoginSevenDaysGetItemGOP : GameOPBase
{
    public int day;
    public DateTime nowTime;
    public int targetDay;

    public ItemDBEntity gainItem;

    public LoginSevenDaysGetItemGOP(int day, DateTime nowTime)
    {
        this.day = day;
        this.nowTime = nowTime;
    }

    public override string levelConstriantName
    {
        get
        {
            return SubSystemType.LoginSevenDays.ToString();
        }
    }

    public GameOPResultCode check(PlayerData playerData)
    {
        LoginSevenDaysEventExcelEntity data = LoginSevenDaysEventExcelManager.Instance.getDataByDay(day);
        if (data == null)
        {
            return result = GameOPResultCode.NoSevenDaysGiftData;
        }

        if (playerData.playerDBEntity.loginSevenDays.Contains(day))
        {
            return result = GameOPResultCode.LoginSevenDaysAlreadyGot;

        }

        // Only dates are compared, so the time of day does not matter. Day 1 can be claimed on the
        // registration date, and day 3 from two calendar days after it.
        bool checkDateCondition = (this.nowTime.Date - playerData.playerDBEntity.registerTime.Date).TotalDays >= day - 1;

        if (!checkDateCondition)
        {
            return result = GameOPResultCode.NotSatisfyTimeConstriant;
        }

        return result = GameOPResultCode.Success;
    }

    public override GameOPResultCode execute(PlayerData playerData)
    {
        this.result = this.check(playerData);

        if (!this.result.IsGeneralSuccsess())
        {
            return result;
        }

        // The reward data is fetched again here, and check has already confirmed it is not null.
        LoginSevenDaysEventExcelEntity data = LoginSevenDaysEventExcelManager.Instance.getDataByDay(day);
        GainItemGOP gainGOP = new GainItemGOP(data.GetItem);
        var checkResult = gainGOP.execute(playerData);
        if (checkResult.IsGeneralSuccsess())
        {
            // gainItem comes from targetItem, so it holds the requested item and amount, not the
            // quantity produced after point conversion.
            gainItem = gainGOP.targetItem;
        }
        return result = checkResult;
    }

    public override GameOPResultCode rollback(PlayerData playerData)
    {
        return result = GameOPResultCode.NotExcute;
    }
}
