/*
 * Holds one player's stored state for one mission inside one xop: the counter that addMissionCount
 * advances, plus finished, enabled and high-monthly-card flags. Static mission data and the xop
 * definition are not stored; excelData and xopBase look them up by id on every access.
 * getCurrentProgress turns the record into a (current, target) pair. Some require types are
 * measured live from the player's heroes, stages, level, items or history, while the rest fall
 * back to the stored progressCount.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

using Dorvimex.Core.DataStructures;

using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;

using ProtoBuf;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// Fields tagged ProtoMember are carried in the protobuf form; key and the player link are
    /// database-only.
    /// </summary>
    [ProtoContract]
    [Table("mission_record")]
    public class MissionRecordDBEntity
    {
        public MissionRecordDBEntity()
        {

        }

        [Key]
        public int key { get; set; }
        [ForeignKey("playerKey")]
        public PlayerDBEntity player { get; set; }
        public int playerKey { get; set; }

        [ProtoMember(10)]
        [Required]
        public int missionId { get; set; }
        /// <summary>
        /// Running count written by MissionController.addMissionCount, and the progress value for
        /// require types that getCurrentProgress does not measure live.
        /// </summary>
        [Required]
        [ProtoMember(20)]
        public int progressCount { get; set; }
        [ProtoMember(30)]
        [Required]
        public bool isFinished { get; set; }
        [Required]
        [ProtoMember(40)]
        public bool isEnable { get; set; }
        /// <summary>
        /// Set by MissionController when finishing is requested again for a record that is already
        /// finished.
        /// </summary>
        [ProtoMember(50)]
        [Required]
        public bool isHighMonthlyCardFinished { get; set; }
        /// <summary>
        /// Outer key of MissionController.recordTable; Daily and Normal missions created by
        /// recheckAllMission use 0.
        /// </summary>
        [ProtoMember(60)]
        [Required]
        public int xopId { get; set; }

        /// <summary>
        /// Recomputed on every read and never cached, so each use performs a fresh lookup by
        /// missionId.
        /// </summary>
        [NotMapped]
        public MissionExcelEntity excelData
        {
            get 
            {
                return MissionExcelManager.Instance.GetDataByID(this.missionId);
            }
        }

        [NotMapped]
        public XOperationBase xopBase
        {
            get
            {
                return XOperationBaseManager.Instance.GetDataByID(this.xopId);
            }
        }

        /// <summary>
        /// Reads the require type, params and target count from the static mission data and
        /// delegates to the overload. Without static data it returns (0, 1), the same pair the
        /// overload uses for invalid input.
        /// </summary>
        public DorvimexTuple<int, int> getCurrentProgress(PlayerData playerData)
        {
            DorvimexTuple<int, int> invalidReturn = new DorvimexTuple<int, int>(0, 1);
            DorvimexTuple<int, int> returnFinish = new DorvimexTuple<int, int>(1, 1);

            if (this.excelData == null)
            {
                return invalidReturn;
            }
            return getCurrentProgress(playerData, excelData.missionRequireType, excelData.requireParams, excelData.requireCount);
        }

        /// <summary>
        /// Computes (current, target) for the given requirement. Parsing or lookup failures inside
        /// a case are caught and mapped to a fallback pair, usually (0, 1) or (0, requireCount), so
        /// a malformed config shows as no progress rather than an error. Require types without
        /// their own case use the stored progressCount against requireCount.
        /// </summary>
        public DorvimexTuple<int, int> getCurrentProgress(PlayerData playerData, 
            MissionRequireType missionRequireType, List<string> requireParams, int requireCount)
        {
            // Fixed pairs: (0, 1) for invalid or unmet, and (1, 1) for a met yes/no requirement,
            // so binary requirements still fit the progress/target shape.
            DorvimexTuple<int, int> invalidReturn = new DorvimexTuple<int, int>(0, 1);
            DorvimexTuple<int, int> returnFinish = new DorvimexTuple<int, int>(1, 1);

            switch(missionRequireType)
            {
                // Counts heroes whose rank is at least params[0] against a target of params[1];
                // the target comes from the params, not from requireCount. Example: params ["3",
                // "5"] with heroes at rank 2, 3 and 4 gives (2, 5).
                case MissionRequireType.HeroRankCount:
                    try
                    {
                        int star = System.Convert.ToInt32(requireParams[0]);
                        int count = System.Convert.ToInt32(requireParams[1]);
                        int progress = 0;
                        foreach (var row in playerData.heroDictionary.Values)
                        {
                            if (row.rank >= star)
                            {
                                progress++;
                            }
                        }
                        return new DorvimexTuple<int, int>(progress, count);
                    }
                    catch (Exception)
                    {
                        return invalidReturn;
                    }
                // Binary: (1, 1) once the stage in params[0] is cleared; otherwise, or when the
                // stage id is unknown, (0, 1).
                case MissionRequireType.StageClear:
                    try
                    {
                        string stageId = requireParams[0];
                        CampaignStageExcelEntity stageRow = CampaignStageExcelManager.Instance.GetDataByID(stageId);
                        if (stageRow == null)
                        {
                            return invalidReturn;
                        }

                        if (playerData.checkStageProgress(stageRow) == StageProgressState.cleared)
                        {
                            return returnFinish;
                        }
                        return invalidReturn;
                    }
                    catch (Exception)
                    {
                        return invalidReturn;
                    }
                // Player level against params[0]. If that param is missing or not a number, the
                // target becomes the maximum player level instead.
                case MissionRequireType.PlayerLevel:
                    try
                    {
                        int count = System.Convert.ToInt32(requireParams[0]);
                        return new DorvimexTuple<int, int>(playerData.playerDBEntity.levelData.level, count);
                    }
                    catch (Exception)
                    {
                        return new DorvimexTuple<int, int>(playerData.playerDBEntity.levelData.level, GameDefinitions.Instance.PLAYER_MAX_LEVEL);
                    }
                case MissionRequireType.TotalCampaignStar:
                    // Campaign stars are read as the quantity of the star item, so any change to
                    // that item's count changes this progress.
                    return new DorvimexTuple<int, int>(playerData.getItemQuantity(GameDefinitions.Instance.ITEM_STAR_ID), requireCount);
                // Sums ObtainItem history over every item of type HeroSoulGem, then floors the
                // total. Example: 2.5 and 3 recorded for two soul gems give 5.
                case MissionRequireType.ObtainHeroSoulGemHistory:
                    try
                    {
                        float numberCount = 0;
                        foreach (var itemExcel in Core.Data.DataWithIDManager<ItemExcelEntity, int>.Instance.GetList)
                        {
                            if (itemExcel.itemType == ItemType.HeroSoulGem)
                            {
                                float currentCount = playerData.missionController.getHistoryCount(PlayerHistroyType.ObtainItem, itemExcel.id);
                                numberCount = numberCount + currentCount;
                            }
                        }
                        return new DorvimexTuple<int, int>((int)Math.Floor(numberCount), requireCount);
                    }
                    catch (Exception)
                    {
                        return new DorvimexTuple<int, int>(0, requireCount);
                    }
                case MissionRequireType.FinishDailyMissionHistory:
                case MissionRequireType.HeroLevelUpHistory:
                    try
                    {
                        // Casts the require type straight to PlayerHistroyType, so these require
                        // types must share numeric values with their history types. It reads the
                        // paramId 0 bucket.
                        PlayerHistroyType historyType = (PlayerHistroyType)this.excelData.missionRequireType;
                        float historyCount = playerData.missionController.getHistoryCount(historyType);
                        return new DorvimexTuple<int, int>((int)Math.Floor(historyCount), requireCount);
                    }
                    catch (Exception)
                    {
                        return new DorvimexTuple<int, int>(0, requireCount);
                    }
                case MissionRequireType.ObtainItemHistory:
                case MissionRequireType.SpendItemHistory:
                    try
                    {
                        // params[0] is the item id used as the history paramId. A non-numeric id
                        // falls to the catch and reports (0, requireCount).
                        int paramId = System.Convert.ToInt32(requireParams[0]);
                        PlayerHistroyType historyType = (PlayerHistroyType)this.excelData.missionRequireType;
                        float historyCount = playerData.missionController.getHistoryCount(historyType, paramId);
                        return new DorvimexTuple<int, int>((int)Math.Floor(historyCount), requireCount);
                    }
                    catch (Exception)
                    {
                        return new DorvimexTuple<int, int>(0, requireCount);
                    }
                // MonthlyPaidBonus, AdvMonthlyPaidBonus, HyperArenaFightCount and False always
                // report (0, 1) here, and True always reports (1, 1).
                case MissionRequireType.MonthlyPaidBonus:
                    return invalidReturn;
                case MissionRequireType.AdvMonthlyPaidBonus:
                    return invalidReturn;
                case MissionRequireType.HyperArenaFightCount:
                    return invalidReturn;
                case MissionRequireType.False:
                    return invalidReturn;
                case MissionRequireType.True:
                    return returnFinish;
                // Builds a daily open event at params[0] hours and a daily close event at
                // params[1] hours, both anchored on DATETIME_MIN_VALUE with a one-day interval. It
                // then asks the list for the latest event up to the player's synchronized time,
                // and the requirement is met only when that event is the "Open" one. Params parse
                // with the invariant culture, so "9.5" means nine and a half hours in any locale.
                case MissionRequireType.TimeEvent:
                    try
                    {
                        DateTimeEvent dateTimeEvent = new DateTimeEvent();
                        float beginHoursOfDay = System.Convert.ToSingle(requireParams[0], System.Globalization.CultureInfo.InvariantCulture);
                        dateTimeEvent.dataString = "Open";
                        dateTimeEvent.eventType = DateTimeEventType.EveryInterval;
                        dateTimeEvent.startTime = GameDefinitions.DATETIME_MIN_VALUE.AddHours(beginHoursOfDay);
                        dateTimeEvent.timeInterval = new TimeSpan(1,0,0,0);

                        DateTimeEvent dateTimeCloseEvent = new DateTimeEvent();
                        float endHoursOfDay= System.Convert.ToSingle(requireParams[1], System.Globalization.CultureInfo.InvariantCulture);
                        dateTimeCloseEvent.dataString = "Close";
                        dateTimeCloseEvent.eventType = DateTimeEventType.EveryInterval;
                        dateTimeCloseEvent.startTime = GameDefinitions.DATETIME_MIN_VALUE.AddHours(endHoursOfDay);
                        dateTimeCloseEvent.timeInterval = new TimeSpan(1,0,0,0);

                        DateTimeEventList eventList = new DateTimeEventList();
                        eventList.eventList.Add(dateTimeEvent);
                        eventList.eventList.Add(dateTimeCloseEvent);
                        DorvimexTuple<DateTime, String> lastEvent = null;
                        eventList.getLastEvent(GameDefinitions.DATETIME_MIN_VALUE, playerData.synchronizedNowTime, out lastEvent);
                        if (lastEvent != null && lastEvent.item2 == "Open")
                        {
                            return returnFinish;
                        }
                        return invalidReturn;
                    }
                    catch (Exception)
                    {
                        return invalidReturn;
                    }
                // Same shape as HeroRankCount but by star: heroes with star at least params[0],
                // counted against params[1].
                case MissionRequireType.HeroCountWithStars:
                    try
                    {
                        int star = System.Convert.ToInt32(requireParams[0]);
                        int count = System.Convert.ToInt32(requireParams[1]);
                        int progress = 0;
                        foreach (var row in playerData.heroDictionary.Values)
                        {
                            if (row.star >= star)
                            {
                                progress++;
                            }
                        }
                        return new DorvimexTuple<int, int>(progress, count);
                    }
                    catch (Exception)
                    {
                        return invalidReturn;
                    }
                // Heroes at or above level params[0], counted against params[1].
                case MissionRequireType.HeroCountWithLevel:
                    try
                    {
                        int levelRequire = System.Convert.ToInt32(requireParams[0]);
                        int count = System.Convert.ToInt32(requireParams[1]);
                        int progress = 0;
                        foreach (var row in playerData.heroDictionary.Values)
                        {
                            if (row.levelData.level >= levelRequire)
                            {
                                progress++;
                            }
                        }
                        return new DorvimexTuple<int, int>(progress, count);
                    }
                    catch (Exception)
                    {
                        return invalidReturn;
                    }
                // Total diamonds purchased, read from the player entity, against requireCount.
                case MissionRequireType.TotalPaymentForDiamond:
                    int paymentCount = playerData.playerDBEntity.totalPurchaseDiamond;
                    return new DorvimexTuple<int, int>(paymentCount, requireCount);
                // Current star of the hero with id params[0] against params[1]; a hero the player
                // does not own reports 0. Example: params ["101", "5"] with hero 101 at star 3
                // gives (3, 5).
                case MissionRequireType.TargetHeroStar:
                    try
                    {
                        int heroId = System.Convert.ToInt32(requireParams[0]);
                        int heroStarRequire = System.Convert.ToInt32(requireParams[1]);
                        int progress = 0;
                        if(playerData.heroDictionary.ContainsKey(heroId))
                        {
                            progress = playerData.heroDictionary[heroId].star;
                        }
                        return new DorvimexTuple<int, int>(progress, heroStarRequire);
                    }
                    catch (Exception)
                    {
                        return invalidReturn;
                    }
                // Same shape as TargetHeroStar, using the hero's rank.
                case MissionRequireType.TargetHeroRank:
                    try
                    {
                        int heroId = System.Convert.ToInt32(requireParams[0]);
                        int rankRequire = System.Convert.ToInt32(requireParams[1]);
                        int progress = 0;
                        if (playerData.heroDictionary.ContainsKey(heroId))
                        {
                            progress = playerData.heroDictionary[heroId].rank;
                        }
                        return new DorvimexTuple<int, int>(progress, rankRequire);
                    }
                    catch (Exception)
                    {
                        return invalidReturn;
                    }
                // Same shape as TargetHeroStar, using the hero's level.
                case MissionRequireType.TargetHeroLevel:
                    try
                    {
                        int heroId = System.Convert.ToInt32(requireParams[0]);
                        int levelRequire = System.Convert.ToInt32(requireParams[1]);
                        int progress = 0;
                        if (playerData.heroDictionary.ContainsKey(heroId))
                        {
                            progress = playerData.heroDictionary[heroId].levelData.level;
                        }
                        return new DorvimexTuple<int, int>(progress, levelRequire);
                    }
                    catch (Exception)
                    {
                        return invalidReturn;
                    }
                // Same shape as TargetHeroStar, using the hero's fightPower.
                case MissionRequireType.TargetHeroFightPower:
                    try
                    {
                        int heroId = System.Convert.ToInt32(requireParams[0]);
                        int fightPowerRequire = System.Convert.ToInt32(requireParams[1]);
                        int progress = 0;
                        if (playerData.heroDictionary.ContainsKey(heroId))
                        {
                            progress = playerData.heroDictionary[heroId].fightPower;
                        }
                        return new DorvimexTuple<int, int>(progress, fightPowerRequire);
                    }
                    catch (Exception)
                    {
                        return invalidReturn;
                    }
                // Counting types such as NormalCount, EliteCount or ObtainItemCount have no case
                // above, so they end up here and use the progressCount that
                // MissionController.addMissionCount maintains.
                default:
                    return new DorvimexTuple<int, int>(this.progressCount, requireCount);
            }
        }
        
    }
}
