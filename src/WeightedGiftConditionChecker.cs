/*
 * Decides whether a weighted-gift condition holds for a player by dispatching on condi.condition
 * to the public static method with the same name. On the first call, reflection builds a table
 * with one delegate per enum name; a condition missing from the table yields false. Numeric
 * parameters arrive as strings in stringPara and are parsed with int.Parse on every check.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;

public static class WeightedGiftConditionChecker
{
    /// <summary>
    /// Null until the first isConditionMeets call fills it.
    /// </summary>
    static Dictionary<WeightedGiftConditionEnum, ConditionDelegate> conditionFuncTable;

    /// <summary>
    /// Every check method must match this signature exactly, or Delegate.CreateDelegate cannot bind
    /// it.
    /// </summary>
    public delegate bool ConditionDelegate(WeightedGiftCondition condi, Dorvimex.Game.Entity.PlayerData playerData);

    static WeightedGiftConditionChecker(){
    }

    public static bool isConditionMeets(WeightedGiftCondition condi,Dorvimex.Game.Entity.PlayerData playerData)
    {
        //第一次時進行註冊函數
        if (conditionFuncTable==null)
        {
            conditionFuncTable = new Dictionary<WeightedGiftConditionEnum, ConditionDelegate>();
            // Each enum name needs a public static method of the same name here; when none exists,
            // GetMethod returns null and delegate creation throws.
            string[] conditionStrs=Enum.GetNames(typeof(WeightedGiftConditionEnum));
            foreach(string sConditionStr in conditionStrs)
            {
                WeightedGiftConditionEnum iCondition = (WeightedGiftConditionEnum)System.Enum.Parse(typeof(WeightedGiftConditionEnum), sConditionStr);

                MethodInfo tMethodInfo=typeof(WeightedGiftConditionChecker).GetMethod(iCondition.ToString());
          
                conditionFuncTable.Add(iCondition,
                    ((ConditionDelegate)(Delegate.CreateDelegate(typeof(ConditionDelegate), tMethodInfo))));
            }
        }

        //用不到運算式，因為停用條件是明確指定，別的條件則是直接排除XOP
        return conditionFuncTable.ContainsKey(condi.condition) && conditionFuncTable[condi.condition].Invoke(condi, playerData);
    }


    //---系統相關----------------------
    public static bool AlwaysEnable(WeightedGiftCondition condi, Dorvimex.Game.Entity.PlayerData playerData)
    {
        return true;
    }

    public static bool AlwaysDisable(WeightedGiftCondition condi, Dorvimex.Game.Entity.PlayerData playerData)
    {
        return false;
    }

    //---玩家相關----------------------
    public static bool VIPOver(WeightedGiftCondition condi,Dorvimex.Game.Entity.PlayerData playerData)
    {
        // The minimum is inclusive: with "5", VIP level 5 passes and level 4 fails.
        int minimalLevel = int.Parse(condi.stringPara[0]);
        return (playerData.playerDBEntity.VIPLevelData.level >= minimalLevel);
    }

    public static bool VIPBelow(WeightedGiftCondition condi, Dorvimex.Game.Entity.PlayerData playerData)
    {
        int maximalLevel = int.Parse(condi.stringPara[0]);
        // The maximum is inclusive: with "5", levels up to 5 pass.
        return (playerData.playerDBEntity.VIPLevelData.level <= maximalLevel);
    }

    public static bool PlayerKeyMod(WeightedGiftCondition condi, Dorvimex.Game.Entity.PlayerData playerData)
    {
        int divisor = int.Parse(condi.stringPara[0]);
        int base_multiplier = int.Parse(condi.stringPara[1]);
        // stringPara holds the divisor, then the expected remainder. With "4","1", playerKey 9
        // gives 9 % 4 = 1, so it passes. A divisor of 0 throws, and in C# a negative key gives a
        // negative remainder.
        return (playerData.playerDBEntity.playerKey%divisor==base_multiplier);
    }

    public static bool MemberKeyMod(WeightedGiftCondition condi, Dorvimex.Game.Entity.PlayerData playerData)
    {
        int divisor = int.Parse(condi.stringPara[0]);
        int base_multiplier = int.Parse(condi.stringPara[1]);
        // Same rule as PlayerKeyMod, applied to memberKey.
        return (playerData.playerDBEntity.memberKey % divisor == base_multiplier);
    }

    //--1003版本，要使用月卡條件的時候，要記得傳入任何其他代表月卡的XOP
    public static bool PeriodBonusContains(WeightedGiftCondition condi, Dorvimex.Game.Entity.PlayerData playerData)
    {
        //會把condi傳進來，把裡面的月卡種類一個個拿來判斷，只要找不到會傳出false
        foreach(string sPeriodBonusType in condi.stringPara)
        {
            // Every listed type must be present with days left (currentDays < avalibleDays). 29/30
            // passes and 30/30 fails; an empty stringPara returns true.
            if(!playerData.periodBonusTable.ContainsKey(sPeriodBonusType))
            {
                return false;
            }

            //低於可獲得天數（currentDay滿的狀況）則不符合要求
            if(playerData.periodBonusTable[sPeriodBonusType].currentDays >= playerData.periodBonusTable[sPeriodBonusType].avalibleDays)
            {
                return false;
            }
        }

        return true;
    }

    //--1003版本，有些狀況要卡"以前"有購買過的月卡時，要加入此判斷，主要用於新舊XOP交替的區間中屏蔽舊XOP
    //--例：首次月卡--則新XOP的月卡玩家在使用過"首次月卡"後，不會看到該XOP，即便不小心在活動上架時有購買月卡
    public static bool PeriodBonusNotContains(WeightedGiftCondition condi, Dorvimex.Game.Entity.PlayerData playerData)
    {
        foreach (string sPeriodBonusType in condi.stringPara)
        {
            // Fails when any listed type is present with days left, so 0/30 and 1/30 fail. Absent
            // or fully used types (30/30) pass.
            if (playerData.periodBonusTable.ContainsKey(sPeriodBonusType))
            {
                //除非狀態為玩家該月卡可使用到的天數，0/30或是1/30時都不符合標準，進行回傳足
                if (playerData.periodBonusTable[sPeriodBonusType].currentDays < playerData.periodBonusTable[sPeriodBonusType].avalibleDays)
                {
                    return false;
                }
            }            
        }
        return true;
    }

    public static bool PlayerLevelOver(WeightedGiftCondition condi, Dorvimex.Game.Entity.PlayerData playerData)
    {
        int minimalLevel = int.Parse(condi.stringPara[0]);
        // Player level check, minimum inclusive.
        return (playerData.playerDBEntity.levelData.level >= minimalLevel);
    }

    public static bool PlayerLevelBelow(WeightedGiftCondition condi, Dorvimex.Game.Entity.PlayerData playerData)
    {
        int maximalLevel = int.Parse(condi.stringPara[0]);
        // Player level check, maximum inclusive.
        return (playerData.playerDBEntity.levelData.level <= maximalLevel);
    }

    public static bool DateMod(WeightedGiftCondition condi, Dorvimex.Game.Entity.PlayerData playerData)
    {
        //筆記可以用 date%4==0，會排程每四日切一次
        int divisor = int.Parse(condi.stringPara[0]);
        int base_multiplier = int.Parse(condi.stringPara[1]);  
        // DayOfYear runs from 1 to 366. With "4","0", days 4, 8, 12 and so on pass; a remainder
        // equal to or above the divisor never matches.
        return (playerData.synchronizedNowTime.DayOfYear)%divisor == base_multiplier;
    }

    public static bool WeekDay(WeightedGiftCondition condi, Dorvimex.Game.Entity.PlayerData playerData)
    {
        //筆記可以用WeekDay==6，週末版之類之
        int wDay = (int.Parse(condi.stringPara[0]))%7;
        return (int)playerData.synchronizedNowTime.DayOfWeek == wDay;
    }

    //--1003版本，有些WeightedGift的xop會存在看得到的時間，但是不能購買--例：魔王禮包，要等到真正出現後才能購買
    public static bool XopOnly(WeightedGiftCondition condi, Dorvimex.Game.Entity.PlayerData playerData)
    {
        //撈全部的XOP，只要時間內有WeightedGift類型的XOP就符合
        foreach(Dorvimex.Game.XOperation.XOperationBase iXOP in Dorvimex.Game.XOperation.XOperationBaseManager.Instance.GetList)
        {
            // Ignores condi. It passes when any WeightedGift-type base entry, on any server, is
            // within its working time at the player's synchronized time.
            if (iXOP.opeationType == Dorvimex.Game.Utilities.XOpeartionType.WeightedGift &&
                iXOP.workingTimeJudger.isAvalibleInTime(playerData.synchronizedNowTime))
            {
                return true;
            }
        }
        return false;
    }
}
