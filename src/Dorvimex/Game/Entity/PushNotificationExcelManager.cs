/*
 * Lists the push notifications due in the three days after a given time. Each notification row is
 * paired with the whole number of seconds from that time to the event.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity
{
    /// <summary>
    /// Manager, manage PushNotificationExcelEntity's List and dictionary
    /// </summary>
    public class PushNotificationExcelManager : DataWithIDManager<PushNotificationExcelEntity, string>
    {
        public static PushNotificationExcelManager Instance = new PushNotificationExcelManager();
		public PushNotificationExcelManager(){}

        /// <summary>
        /// 通过当前日期取得
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public List<DorvimexTuple<PushNotificationExcelEntity, int>> GetNextNotificationList(DateTime time)
        {
            List<DorvimexTuple<PushNotificationExcelEntity, int>> ret = new List<DorvimexTuple<PushNotificationExcelEntity, int>>();
            foreach(PushNotificationExcelEntity pushNotfication in GetList)
            {
                // A row can contribute several entries, one per event in the window. Rows are
                // appended in GetList order and are not sorted by time.
                List<DorvimexTuple<DateTime, string>> times = pushNotfication.functionTime.getEventsBetweenTime(time, time.AddDays(3), true, 100);
                foreach(DorvimexTuple<DateTime, string> pushTime in times)
                {
                    // The delay is floored to whole seconds, so an event 90.7 seconds after time
                    // gives 90.
                    ret.Add(new DorvimexTuple<PushNotificationExcelEntity, int>(pushNotfication, (int)Math.Floor((pushTime.item1 - time).TotalSeconds)));
                }
            }

            return ret;
        }
    }
}
