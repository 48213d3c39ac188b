/*
 * Enums for interval triggers and event firing, plus an interface that looks up dated events
 * within a fromTime–toTime window. Each event is paired with a string.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using System;
namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// Implicit values: None 0, IntervalsByDay 1, IntervalsByMinute 2.
    /// </summary>
    public enum TriggerIntervalsType
    {
        None,
        IntervalsByDay,//every day
        IntervalsByMinute,//every minute
    }
    public enum DateTimeEventType
    {
        NotExecuted,
        OneTime,
        EveryInterval
    }
    
    public interface IDateTimeEventFunctions
    {
        bool getFirstEvent(DateTime fromTime, DateTime toTime, out DorvimexTuple<DateTime, string> targetEvent);
        bool getLastEvent(DateTime fromTime, DateTime toTime, out DorvimexTuple<DateTime, string> targetEvent);
        System.Collections.Generic.List<DorvimexTuple<DateTime, string>> getEventsBetweenTime(DateTime fromTime, DateTime toTime, bool fromFirst, int maxCount);
    }
}
