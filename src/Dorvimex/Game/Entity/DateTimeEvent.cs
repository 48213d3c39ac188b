/*
 * Parses and evaluates schedules written as text. A DateTimeEvent is one entry: either a single
 * moment or a start time that repeats every interval. It answers first, last and all-occurrence
 * queries for a time window. DateTimeEventList merges those answers across its entries.
 * DateTimeEventDataWithID converts the colon-, semicolon- and dash-separated text forms to and
 * from these objects. DateTimeJudger splits a string on '>' into several lists and treats a moment
 * as available only when every list's latest occurrence is labelled "Open"; from that it derives
 * the next open or close transition.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using ProtoBuf;

#endregion

namespace Dorvimex.Game.Entity {
	/// <summary>
	/// The ProtoMember tags identify each field in serialized data, so changing a tag makes
	/// previously stored data read differently.
	/// </summary>
	[ProtoContract]
	public class DateTimeEvent : IDateTimeEventFunctions {
		private const int MAXIMUM_EVENTS_COUNT = 20;
		[ProtoMember(30)]
		public DateTimeEventType eventType;
		[ProtoMember(10)]
		public string originalString = string.Empty;
		[ProtoMember(20)]
		public string dataString = string.Empty;

		[ProtoMember(40)]
		public DateTime startTime = DateTime.MinValue;

		[ProtoMember(50)]
		public TimeSpan timeInterval = TimeSpan.Zero;

		/// <summary>
		/// Produces the same four colon-separated fields that StringToDateTimeEvent parses, so the
		/// text round-trips; the date format uses dashes instead of colons so the split still
		/// yields four parts.
		/// </summary>
		public override string ToString() {
			var output = string.Empty;
			output = dataString
			 + ":"
			 + eventType.ToString()
			 + ":"
			 + DateTimeEventDataWithID<int>.DateTimeToString(startTime)
			 + ":"
			 + DateTimeEventDataWithID<int>.TimeSpanToString(timeInterval);
			return output;
		}

		public bool getFirstEvent(DateTime fromTime, DateTime toTime,
		 out DorvimexTuple<DateTime, string> targetEvent) {
			// Reversed bounds are swapped; equal bounds give an empty window in which nothing
			// matches.
			if (fromTime >= toTime) {
				var tmp = fromTime;
				fromTime = toTime;
				toTime = tmp;
			}

			// The out value is assigned before any return; on false it holds startTime and the
			// label.
			targetEvent = new DorvimexTuple<DateTime, string>(startTime, dataString);
			if (eventType == DateTimeEventType.NotExecuted) {
				return false;
			}

			if (eventType == DateTimeEventType.OneTime) {
				// The window is half-open, so an event exactly at toTime is excluded.
				if (fromTime <= startTime && startTime < toTime) {
					targetEvent = new DorvimexTuple<DateTime, string>(startTime, dataString);
					return true;
				}
			}
			else if (eventType == DateTimeEventType.EveryInterval) {
				if (startTime >= toTime) {
					return false;
				}

				if (fromTime <= startTime) {
					targetEvent = new DorvimexTuple<DateTime, string>(startTime, dataString);
					return true;
				}

				// With startTime before the window and a zero interval there is no later
				// occurrence; this check also keeps the division below from dividing by zero.
				if (timeInterval == TimeSpan.Zero) {
					return false;
				}

				var difference = fromTime.Subtract(startTime);

				// Rounding the elapsed interval count up gives the first occurrence at or after
				// fromTime. Example: start 10:00, interval 1 h, fromTime 12:30 gives 2.5, rounded
				// up to 3, so the result is 13:00.
				var times = difference.TotalSeconds / timeInterval.TotalSeconds;
				var roundUp = Math.Ceiling(times);
				// The step is rebuilt from the interval's day, hour, minute and second parts, each
				// multiplied by the count, so fractions of a second are not included; the TimeSpan
				// constructor carries overflowing hours or minutes into larger units.
				var result = startTime.Add(new TimeSpan(Convert.ToInt32(timeInterval.Days * roundUp),
				 Convert.ToInt32(timeInterval.Hours * roundUp),
				 Convert.ToInt32(timeInterval.Minutes * roundUp),
				 Convert.ToInt32(timeInterval.Seconds * roundUp)));
				if (result < toTime) {
					targetEvent = new DorvimexTuple<DateTime, string>(result, dataString);
					return true;
				}

				return false;
			}

			return false;
		}

		public bool getLastEvent(DateTime fromTime, DateTime toTime,
		 out DorvimexTuple<DateTime, string> targetEvent) {
			if (fromTime >= toTime) {
				var tmp = fromTime;
				fromTime = toTime;
				toTime = tmp;
			}

			// Bounds are clamped to the game's configured date range before searching.
			if (fromTime < GameDefinitions.DATETIME_MIN_VALUE) {
				fromTime = GameDefinitions.DATETIME_MIN_VALUE;
			}

			if (toTime > GameDefinitions.DATETIME_MAX_VALUE) {
				toTime = GameDefinitions.DATETIME_MAX_VALUE;
			}

			targetEvent = new DorvimexTuple<DateTime, string>(startTime, dataString);
			if (eventType == DateTimeEventType.NotExecuted) {
				return false;
			}

			if (eventType == DateTimeEventType.OneTime) {
				if (fromTime <= startTime && startTime < toTime) {
					targetEvent = new DorvimexTuple<DateTime, string>(startTime, dataString);
					return true;
				}
			}
			else if (eventType == DateTimeEventType.EveryInterval) {
				if (startTime >= toTime) {
					return false;
				}

				if (timeInterval == TimeSpan.Zero) {
					return false;
				}

				// Rounding down gives the latest occurrence at or before toTime. Example: start
				// 10:00, interval 1 h, toTime 12:30 gives 2.5, rounded down to 2, so 12:00. With
				// toTime exactly 13:00 the result is 13:00, so unlike the one-time case this end
				// is inclusive.
				var difference = toTime.Subtract(startTime);
				var times = difference.TotalSeconds / timeInterval.TotalSeconds;
				var roundDown = Math.Floor(times);
				var result = startTime.Add(new TimeSpan(Convert.ToInt32(timeInterval.Days * roundDown),
				 Convert.ToInt32(timeInterval.Hours * roundDown),
				 Convert.ToInt32(timeInterval.Minutes * roundDown),
				 Convert.ToInt32(timeInterval.Seconds * roundDown)));
				// If even that occurrence lies before fromTime, the window holds none.
				if (result >= fromTime) {
					targetEvent = new DorvimexTuple<DateTime, string>(result, dataString);
					return true;
				}

				return false;
			}

			return false;
		}

		/// <summary>
		/// Lists occurrences from the first one onward, stepping by timeInterval. It stops at
		/// toTime or after maximumSize entries.
		/// </summary>
		public List<DorvimexTuple<DateTime, string>> getEventsBetweenTime(DateTime fromTime,
		 DateTime toTime, bool fromFirst = true, int maximumSize = 100) {
			if (fromTime >= toTime) {
				var tmp = fromTime;
				fromTime = toTime;
				toTime = tmp;
			}

			var output = new List<DorvimexTuple<DateTime, string>>();
			DorvimexTuple<DateTime, string> firstEvent = null;
			// Each later occurrence is found by adding the interval to the first, so getFirstEvent
			// decides where the series starts.
			if (getFirstEvent(fromTime, toTime, out firstEvent)) {
				var currentEventTime = firstEvent.item1;
				for (var i = 0; i < maximumSize; i++) {
					if (currentEventTime < toTime) {
						var newData = new DorvimexTuple<DateTime, string>(currentEventTime, dataString);
						output.Add(newData);
					}
					else {
						break;
					}

					currentEventTime = currentEventTime.Add(timeInterval);
				}
			}

			return output;
		}
	}

	/// <summary>
	/// A set of schedule entries queried as one: each query asks every entry and keeps the extreme
	/// result.
	/// </summary>
	[ProtoContract]
	public class DateTimeEventList : IDateTimeEventFunctions {
		[ProtoMember(10)]
		public string originalString = string.Empty;

		[ProtoMember(20)]
		public List<DateTimeEvent> eventList = new List<DateTimeEvent>();

		public DateTimeEventList() {
			originalString = string.Empty;
			eventList = new List<DateTimeEvent>();
		}

		public bool isEmpty { get { return eventList.Count() == 0; } }

		public override string ToString() {
			var output = "empty";
			if (eventList != null && eventList.Count > 0) {
				// Joins entries with ';', the separator StringToDateTimeEventList splits on.
				output = eventList.Select(d => d.ToString()).Aggregate((a, b) => a + ";" + b);
			}

			return output;
		}

		public bool getFirstEvent(DateTime fromTime, DateTime toTime,
		 out DorvimexTuple<DateTime, string> targetEvent) {
			// Starts at MaxValue so any found occurrence replaces it; the <= comparison lets a
			// later entry win a tie.
			targetEvent = new DorvimexTuple<DateTime, string>(DateTime.MaxValue, string.Empty);

			DorvimexTuple<DateTime, string> localEvent = null;
			foreach (var dt in eventList) {
				if (dt.getFirstEvent(fromTime, toTime, out localEvent)) {
					if (localEvent.item1 <= targetEvent.item1) {
						targetEvent = localEvent;
					}
				}
			}

			// Whether an event was found is judged by its label, so an entry whose dataString is
			// empty is reported as not found even when it matched.
			if (targetEvent.item2 == string.Empty) {
				return false;
			}

			return true;
		}

		public bool getLastEvent(DateTime fromTime, DateTime toTime,
		 out DorvimexTuple<DateTime, string> targetEvent) {
			// Mirror of getFirstEvent: starts at MinValue and keeps the latest occurrence, with
			// later entries winning ties.
			targetEvent = new DorvimexTuple<DateTime, string>(DateTime.MinValue, string.Empty);

			DorvimexTuple<DateTime, string> localEvent = null;
			foreach (var dt in eventList) {
				if (dt.getLastEvent(fromTime, toTime, out localEvent)) {
					if (localEvent.item1 >= targetEvent.item1) {
						targetEvent = localEvent;
					}
				}
			}

			if (targetEvent.item2 == string.Empty) {
				return false;
			}

			return true;
		}

		public List<DorvimexTuple<DateTime, string>> getEventsBetweenTime(DateTime fromTime,
		 DateTime toTime, bool fromFirst = true, int maxCountOfEachList = 50) {
			var output = new List<DorvimexTuple<DateTime, string>>();
			foreach (var dt in eventList) {
				var outputOfSingleEvent = dt.getEventsBetweenTime(fromTime, toTime, fromFirst,
				 maxCountOfEachList);
				output.AddRange(outputOfSingleEvent);
			}

			// Each entry's list is capped separately, so the total can exceed maxCountOfEachList;
			// the merged list is then sorted by time.
			output.Sort((a, b) => a.item1.CompareTo(b.item1));
			return output;
		}
	}

	public class DateTimeEventDataWithID<T> : DataWithID<T> {
		/// <summary>
		/// Parses "label:type:start:interval". Empty text yields a NotExecuted event that never
		/// matches, and any other field count returns null. Enum.Parse and ParseExact throw when
		/// the type name or the start time does not match.
		/// </summary>
		public object StringToDateTimeEvent(string str) {
			str = str.Replace("\n", string.Empty);
			str = str.Replace("\r", string.Empty);
			if (str == string.Empty || str == null) {
				var dummy = new DateTimeEvent();
				dummy.eventType = DateTimeEventType.NotExecuted;
				return dummy;
			}

			var newEvent = new DateTimeEvent();
			newEvent.originalString = str;
			var split = str.Split(":".ToCharArray());
			if (split.Length == 4) {
				newEvent.dataString = split[0];
				newEvent.eventType = (DateTimeEventType)Enum.Parse(typeof(DateTimeEventType), split[1]);
				newEvent.startTime = DateTime.ParseExact(split[2], dateTimeFormatString,
				 CultureInfo.InvariantCulture);
				newEvent.timeInterval = (TimeSpan)StringToTimeSpan(split[3]);
				return newEvent;
			}

			return null;
		}

		/// <summary>
		/// Splits on ';' and keeps each entry that parses; empty segments and malformed entries are
		/// dropped, and empty text yields an empty list.
		/// </summary>
		public object StringToDateTimeEventList(string str) {
			str = str.Replace("\n", string.Empty);
			str = str.Replace("\r", string.Empty);
			if (str == string.Empty || str == null) {
				var dummy = new DateTimeEventList();
				return dummy;
			}

			var newList = new DateTimeEventList();
			newList.originalString = str;
			var split = str.Split(";".ToCharArray());
			foreach (var s in split) {
				if (s != string.Empty && s != null) {
					var newItem = (DateTimeEvent)StringToDateTimeEvent(s);
					if (newItem != null) {
						newList.eventList.Add(newItem);
					}
				}
			}

			return newList;
		}

		/// <summary>
		/// Reads "days-hours-minutes-seconds"; for example "1-2-30-0" is 1 day 2 h 30 min. Fewer
		/// than four numbers makes the indexing throw, extra numbers are ignored, and int.Parse
		/// throws on non-numeric parts.
		/// </summary>
		public object StringToTimeSpan(string str) {
			str = str.Replace("\n", string.Empty);
			str = str.Replace("\r", string.Empty);
			if (str == string.Empty || str == null) {
				return TimeSpan.Zero;
			}

			var split = str.Split('-').ToList();
			var intArray = split.ConvertAll(a => int.Parse(a)).ToList();
			var timeSpan = new TimeSpan(intArray[0], intArray[1], intArray[2], intArray[3]);
			return timeSpan;
		}

		/// <summary>
		/// Dashes in the time part keep colons free for the field separator.
		/// </summary>
		private static string dateTimeFormatString = "yyyy-MM-dd HH-mm-ss";

		public static string DateTimeToString(DateTime dateTime) {
			return dateTime.ToString(dateTimeFormatString, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Inverse of StringToTimeSpan; milliseconds are not written.
		/// </summary>
		public static string TimeSpanToString(TimeSpan timeSpan) {
			return "" + timeSpan.Days
			 + "-"
			 + timeSpan.Hours
			 + "-"
			 + timeSpan.Minutes
			 + "-"
			 + timeSpan.Seconds;
		}
	}

	/// <summary>
	/// Combines several event lists with AND logic: a time is available only when every list is
	/// open at that time.
	/// </summary>
	public class DateTimeJudger {
		private const char DT_EVENT_LIST_SPLITER = '>';
		public string originString = string.Empty;

		public List<DateTimeEventList> list = new List<DateTimeEventList>();

		public static DateTimeJudger convert(string inputStr) {
			var output = new DateTimeJudger();
			output.originString = inputStr;
			output.originString = output.originString.Replace("\n", string.Empty);
			output.originString = output.originString.Replace("\r", string.Empty);
			// Segments separated by '>' become separate lists; segments that parse to no entries
			// are discarded.
			var eventSplit = output.originString.Split(DT_EVENT_LIST_SPLITER);
			var dtWithId = new DateTimeEventDataWithID<int>();
			foreach (var singleString in eventSplit) {
				var newDateTimeEvent = (DateTimeEventList)dtWithId.StringToDateTimeEventList(singleString);
				if (newDateTimeEvent != null && !newDateTimeEvent.isEmpty) {
					output.list.Add(newDateTimeEvent);
				}
			}

			return output;
		}

		public override string ToString() {
			var output = "empty";
			if (list != null && list.Count > 0) {
				output = list.Select(d => d.ToString()).Aggregate((a, b) => a + DT_EVENT_LIST_SPLITER + b);
			}

			return output;
		}

		/// <summary>
		/// With no lists the time counts as open. Otherwise the lists are checked in order. The
		/// first list whose latest event before dt is not "Open" supplies the result. A list with
		/// no event before dt yields (dt, "Close"). If all lists are open, the last list's event is
		/// returned.
		/// </summary>
		public DorvimexTuple<DateTime, string> getPreviousEvent(DateTime dt) {
			var targetDateTime = new DorvimexTuple<DateTime, string>();
			if (list.Count == 0) {
				targetDateTime.item1 = dt;
				targetDateTime.item2 = "Open";
			}
			else {
				foreach (var dtList in list) {
					// The out argument overwrites targetDateTime on every call.
					if (dtList.getLastEvent(DateTime.MinValue, dt, out targetDateTime)) {
						if (targetDateTime.item2 != "Open") {
							break;
						}
					}
					else {
						targetDateTime.item1 = dt;
						targetDateTime.item2 = "Close";
						break;
					}
				}
			}

			return targetDateTime;
		}

		/// <summary>
		/// When dt is not open, the previous event is returned as it is, possibly earlier than dt.
		/// Otherwise each list contributes its first "Close" at or after dt; the lists come back
		/// time-sorted, so that match is the earliest. The earliest across lists wins, and null
		/// means no list closes within the occurrences examined.
		/// </summary>
		public DorvimexTuple<DateTime, string> getNextCloseEvent(DateTime dt) {
			var previousEvent = getPreviousEvent(dt);
			if (previousEvent.item2 != "Open") {
				return previousEvent;
			}

			var nextCloseEvent = new DorvimexTuple<DateTime, string>(DateTime.MaxValue, "NULL");
			foreach (var dtList in list) {
				var localEventList = dtList.getEventsBetweenTime(dt, DateTime.MaxValue, true, 50);
				foreach (var calendarEvent in localEventList) {
					if (calendarEvent.item2 == "Close") {
						if (calendarEvent.item1 < nextCloseEvent.item1) {
							nextCloseEvent = calendarEvent;
						}

						break;
					}
				}
			}

			if (nextCloseEvent.item2 == "NULL") {
				return null;
			}

			return nextCloseEvent;
		}

		/// <summary>
		/// For each list, takes the first "Open" occurrence at which every list is open, and keeps
		/// the earliest of these; if none qualifies, the initial (MaxValue, "Close") pair is
		/// returned.
		/// </summary>
		public DorvimexTuple<DateTime, string> getNextOpenEvent(DateTime dt) {
			var nextOpenEvent = new DorvimexTuple<DateTime, string>(DateTime.MaxValue,
			 "Close");
			foreach (var dtList in list) {
				var localEventList = dtList.getEventsBetweenTime(dt, DateTime.MaxValue, true, 50);
				foreach (var calendarEvent in localEventList) {
					if (calendarEvent.item2 == "Open") // <== If open
					{
						if (isAvalibleInTime(calendarEvent.item1)) // <=== And available at that time.
						{
							if (nextOpenEvent.item1 > calendarEvent.item1) {
								nextOpenEvent = calendarEvent;
							}

							break;
						}
					}
				}
			}

			return nextOpenEvent;
		}

		/// <summary>
		/// Reports the next change of state: the next close while available, otherwise the next
		/// open. A missing result, or one not after dt, becomes MaxValue with the label of the
		/// state being waited for.
		/// </summary>
		public DorvimexTuple<DateTime, string> getNextEvent(DateTime dt) {
			if (isAvalibleInTime(dt)) {
				var nextEvent = getNextCloseEvent(dt);
				if (nextEvent == null || nextEvent.item1 <= dt) {
					return new DorvimexTuple<DateTime, string>(DateTime.MaxValue, "Close");
				}

				return nextEvent;
			}
			else {
				var nextEvent = getNextOpenEvent(dt);
				if (nextEvent == null || nextEvent.item1 <= dt) {
					return new DorvimexTuple<DateTime, string>(DateTime.MaxValue, "Open");
				}

				return nextEvent;
			}
		}

		public bool isAvalibleInTime(DateTime dt) {
			foreach (var dtList in list) {
				DorvimexTuple<DateTime, string> previousEvent = null;
				// The extra half second lets an event exactly at dt count, since one-time matching
				// excludes the window end. Example: a one-time "Open" at 10:00:00 is seen for dt
				// 10:00:00.
				if (dtList.getLastEvent(DateTime.MinValue, dt.AddSeconds(.5f), out previousEvent)) {
					if (previousEvent.item2 != "Open") {
						return false;
					}
				}
				else {
					// A list with no event up to dt counts as closed; with no lists the loop is
					// skipped and the time is available.
					return false;
				}
			}

			return true;
		}
	}
}
