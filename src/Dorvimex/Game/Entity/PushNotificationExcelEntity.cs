/*
 * Holds a push notification row keyed by id, made of a list of content ids and a DateTimeEvent
 * schedule. It picks one content id at random to build a localized title and body.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;
using System;
using System.Linq;
using System.Collections.Generic;
using Dorvimex.Core.Libraries;
using Dorvimex.SevenSouls.Utilities.Localization;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;

namespace Dorvimex.Game.Entity
{
    [ProtoContract]
    public class PushNotificationExcelEntity : DateTimeEventDataWithID<string>
    {
        public override string ID { get { return id; } }

        /// <summary>
        /// Localization category names. The title and the content are looked up in separate
        /// categories with the same content id.
        /// </summary>
        private static string s_NotificationTitleCategory = "NotificationTitleCategory";
        private static string s_NotificationContentCategory = "NotificationContentCategory";

        [CSVData("id")]
        [ProtoMember(10)]
        public string id { get; set; }

        [ProtoMember(20)]
        [CSVData("availibleContentIds", Translator = "StringToStringList")]
        public List<string> availibleContentIds { get; set; }

        [CSVData("functionTime", Translator = "StringToDateTimeEvent")]
        [ProtoMember(30)]
        public DateTimeEvent functionTime { get; set; }

        public DorvimexTuple<string, string> GetRandomNotification()
        {
            // One random index selects the id for both lookups, so the returned title and content
            // belong together.
            int index = RandomGenerator.Instance.Next(0, availibleContentIds.Count);
            //NotificationTitleCategory
            string title = Localizer.GetLocalization(s_NotificationTitleCategory, availibleContentIds[index]);
            string content = Localizer.GetLocalization(s_NotificationContentCategory, availibleContentIds[index]);
            return new DorvimexTuple<string, string>(title, content);
        }
    }
}
