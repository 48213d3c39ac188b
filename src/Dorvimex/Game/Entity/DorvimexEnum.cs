/*
 * Gameplay option enums for heroes, sigils, gacha, guilds, merchants, payments, loading screens
 * and item drops. Most members carry explicit numbers. Where none are given, C# numbers members
 * from zero in declaration order, so reordering those enums changes their values.
 */
using UnityEngine;
using ProtoBuf;
using System;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// No explicit values: ExpGain is 0, RankUp 1 and StarUp 2, so new kinds belong at the end.
    /// </summary>
    public enum HeroChangeType{
        ExpGain,
        RankUp,
        StarUp,
    }
    
    public enum HeroSortingType
    {
        HeroSort_ById= 0,
        HeroSort_ByLevel = 1,
        HeroSort_ByFightPower = 2,
        HeroSort_ByRarity = 3
    }
    /// <summary>
    /// Implicit numbering runs from SigilSorting_Rank = 0 up to SigilSorting_Key = 5.
    /// </summary>
    public enum SigilSortingType
    {
        SigilSorting_Rank,
        SigilSorting_Position,
        SigilSorting_Star,
        SigilSorting_Rarity,
        SigilSorting_Category,
        SigilSorting_Key,
    }
    
    /// <summary>
    /// Decreasing is 0, so default(SigilSortingOrder) is SigilSorting_Decreasing.
    /// </summary>
    public enum SigilSortingOrder
    {
        SigilSorting_Decreasing=0,
        SigilSorting_Increasing = 1,
    }

    public enum DisplayWaveType
    {
        None = 0,
        Wave = 1,
        Boss = 2,
        RaidBoss = 3,
        BigBoss = 4,
    }

    public enum DurationType
    {
        AllTime = 0,
        DurationByDay = 1,
        DurationByMinute = 2,
    }

    /// <summary>
    /// Values run UR 0, SR 1, NorR 2, R 3 and N 4, in declaration order.
    /// </summary>
    public enum ExceptionExchangeType
    {
        UR = 0,
        SR = 1,
        NorR = 2,
        R = 3,
        N = 4,
    }

    /// <summary>
    /// None is 3 rather than 0, so default(GachaGetType) is Normal, not None.
    /// </summary>
    public enum GachaGetType
    {
        Normal = 0,
        First = 1,
        Bonus = 2,
        None = 3,
    }

    /// <summary>
    /// Marked for protobuf-net, which writes enums as their numbers, so these values must stay
    /// fixed once data has been serialized.
    /// </summary>
    [ProtoContract]
    public enum GuildDataType
    {
        selfData = 0,
        guildData = 1,
        guildMaster = 2,
        guildMemberList = 3,
        guildDiaryList = 4,
        guildBuildings = 5,
        guildDungeons = 6,
        guildMissionController = 7,
        guildPersonDungeons = 8,
    }

    public enum GuildMerchantType
    {
        normalDistribution = 0,
        diamondDistribution = 1,
        superDistribution = 2,
        guildShop = 3,
    }

    public enum LoadABTimeType
    {
        Start = 0,
        Delay = 1,
    }

    public enum LoadingPictureConditionType
    {
        None = 0,
        LoginSevenDays = 1,
        NotFirstPay = 2,
    }

    public enum LoadingPictureGroupType
    {
        Priority = 0,
        Random = 1,
    }

    public enum MerchantEnableStatus
    {
        DisableDueToLevel = 0,
        EnableAndAutoRefresh = 1,
        EnableAndNotAutoRefresh = 2,
    }

    public enum MerchantItemRefreshMode
    {
        None = 0,
        Day = 1,
        Week = 2,
        Month = 3,
    }

    public enum PaymentActivityRefreshType
    {
        Activity = 0,
        Day = 1,
    }

    public enum PaymentActivityType
    {
        TotalPaid = 0,
    }

    public enum PaymentType
    {
        CashToDiamond = 0,
        MonthlyPayment = 1,
        RegisterPurchase = 2,
        BuyableGift = 3,
        MilkGift = 4,
        CashToSigilGold = 5,
    }

    public enum StageWaveEventType
    {
        None = 0,
        Monster = 1,
    }

    public enum TutorialType
    {
        Small = 0,
        Large = 1,
    }

    public enum WeightedFunctionType
    {
        OwnItem = 0,
        OwnHeroToSoul = 1,
        HeroRankCount = 2,
        HeroAwakenCount = 3,
    }

    /// <summary>
    /// RandomWithoutWeighted is 0 and is therefore the default selection mode.
    /// </summary>
    public enum WeightedGiftItemSelectionType
    {
        RandomWithoutWeighted = 0,
        RandomByWeighted = 1,
        MaxWeighted = 2,
    }

    public enum XS_ItemDropType
    {
        NormalDrop = 0,
        Display = 1,
        Sweep = 2,
    }
}
