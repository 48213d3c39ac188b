/*
 * Holds one row of operation-generator configuration, stored in the xo_operation_generator table
 * and serialized with protobuf, and turns it into runtime XOperationBase objects. Delimited text
 * columns for constraint ids, server ids and the working time are parsed into typed views on
 * demand. The constraint lists and the judger are cached on first read, so they reflect the
 * strings as they were at that moment. GenerateXOpBase combines the cached working-time judger
 * with a computed open/close window to build each operation instance, and each instance points
 * back to this generator.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Data;

using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.XOperation
{
	[ProtoContract]
	[Table("xo_operation_generator")]
	public class XOperationGenerator : DateTimeEventDataWithID<int>
	{
		[NotMapped]
		private List<ConstraintExcelEntity> _constraintList;
		[NotMapped]
		private List<ConstraintExcelEntity> _displayConstraintList;
		[NotMapped]
		private DateTimeJudger _workingTimeJudger;

		/// <summary>
		/// The primary key doubles as the ID that the data manager base class sees.
		/// </summary>
		public override int ID {
			get { return key; }
		}
		
		[ProtoMember(10)]
		[Key]
		public int key { get; set; }
		
		[ProtoMember(12)]
		public int sequence { get; set; }
		
		[ProtoMember(20)]
		[Required]
		public XOpeartionType opeationType { get; set; }
		
		[ProtoMember(25)]
		[Required]
		public XOpGeneratorType generatorType { get; set; }
		
		[ProtoMember(30)]
		[StringLength(200)]
		[Required]
		public string strName { get; set; }
		
		[ProtoMember(40)]
		[StringLength(500)]
		[Required]
		public string strTime { get; set; }
		
		[ProtoMember(50)]
		[StringLength(1000)]
		[Required]
		public string strDesc { get; set; }
		
		[ProtoMember(60)]
		[StringLength(500)]
		[Required]
		public string pic { get; set; }
		
		/// <summary>
		/// Rewrites the stored path for the current language: "cbt2activity/banner" becomes
		/// "activity/" plus Localizer.LanguageName plus "/banner". A pic without that substring
		/// comes back unchanged.
		/// </summary>
		public string picPath {
			get {
				return pic.Replace("cbt2activity", "activity/" + Localizer.LanguageName);
			}
		}
		
		[ProtoMember(65)]
		[StringLength(500)]
		[Required]
		public string leftPic { get; set; }
		
		/// <summary>
		/// Applies the same language rewrite as picPath, to leftPic.
		/// </summary>
		public string leftPicPath {
			get {
				return leftPic.Replace("cbt2activity", "activity/" + Localizer.LanguageName);
			}
		}
		
		[ProtoMember(68)]
		[StringLength(1000)]
		public string strConstraintList { get; set; }
		
		private object m_constraintListLock = new object();
		[NotMapped]
		public List<ConstraintExcelEntity> constraintList {
			get {
				// The list is filled under the lock and assigned only once it is complete.
				if (_constraintList == null) {
					lock (m_constraintListLock) {
						// Checked again inside the lock because another thread may have built the
						// list while this one waited.
						if (_constraintList != null) {
							return _constraintList;
						}
						var list = new List<ConstraintExcelEntity>();
						if (strConstraintList == null) {
							_constraintList = list;
							return _constraintList;
						}
						var strArr = strConstraintList.Split(new char[] { ':' });
						foreach (var str in strArr) {
							var tmp  = ConstraintExcelManager.Instance.GetDataByID(str.Trim());
							if (tmp == null || tmp.constraintType == ConstrinatType.None) {
								continue;	
							}
							list.Add(tmp);
						}
						_constraintList = list;
					}
				}
				return _constraintList;
			}
		}
		
		[ProtoMember(69)]
		[StringLength(1000)]
		public string strDisplayConstraintList { get; set; }
		
		private object m_displayConstraintListLock = new object();
		[NotMapped]
		public List<ConstraintExcelEntity> displayConstraintList {
			get {
				if (_displayConstraintList == null) {
					lock (m_displayConstraintListLock) {
						if (_displayConstraintList != null) {
							return _displayConstraintList;
						}
						var list = new List<ConstraintExcelEntity>();
						if (strDisplayConstraintList == null) {
							_displayConstraintList = list;
							return _displayConstraintList;
						}
						var strArr = strDisplayConstraintList.Split(new char[] { ':' });
						foreach (var str in strArr) {
							var tmp  = ConstraintExcelManager.Instance.GetDataByID(str.Trim());
							if (tmp == null || tmp.constraintType == ConstrinatType.None) {
								continue;	
							}
							list.Add(tmp);
						}
						_displayConstraintList = list;
					}
				}
				return _displayConstraintList;
			}	
		}
		
		[ProtoMember(90)]
		[Required]
		public NavigationType clickAction { get; set; }
		
		[ProtoMember(100)]
		[StringLength(300)]
		[Required]
		public string clickActionParam { get; set; }
			
		[ProtoMember(120)]
		[Required]
		public bool isDisplayTime { get; set; }
		
		[ProtoMember(130)]
		[Required]
		public bool isInitialXop { get; set; }

		[ProtoMember(140)]
		[Required]
		public int nextXopGeneratorKey { get; set; }

		[ProtoMember(150)]
		[Required]
		public int cycleDays { get; set; }

		[ProtoMember(160)]
		[Required]
		public int restDays { get; set; }

		[ProtoMember(170)]
		[Required]
		public int initialRestDays { get; set; }

		[ProtoMember(175)]
		[Required]
		public System.DateTime initialDateTime { get; set; }
		
		[ProtoMember(180)]
		[StringLength(1000)]
		[Required]
		public string strWorkingTimeJudger { get; set; }
		[NotMapped]
		public DateTimeJudger workingTimeJudger {
			get {
		    	if (_workingTimeJudger == null) {
		    		_workingTimeJudger = DateTimeJudger.convert(strWorkingTimeJudger);
		    	}
		    	return _workingTimeJudger;
		    }
		}
		
		[ProtoMember(190)]
		[StringLength(1000)]
		public string strInitServerIdList { get; set; }

		[NotMapped]
		public List<int> initServerIdList {
			get {
				List<int> result = new List<int>();
				// A null string is replaced by an empty one, so a read also writes
				// strInitServerIdList.
				if (strInitServerIdList == null) {
					strInitServerIdList = string.Empty;
				}
				if (strInitServerIdList != string.Empty) {
					var strArr = strInitServerIdList.Split(new char[] { ':' });

					foreach (var str in strArr) {
						// int.Parse throws FormatException on a non-numeric segment, including the
						// empty segment in "3::5".
						int tmp = int.Parse(str);
						
						result.Add(tmp);
					}
				}

				return result;
			}
			set {
				if (value == null || value.Count  == 0) {
					strInitServerIdList = string.Empty;
				} else {
					// Joins with ':', so [3, 5, 8] is stored as "3:5:8", the form the getter
					// splits.
					strInitServerIdList = value.Select(s => s.ToString()).Aggregate((a, b) => a + ":" + b);
				}
			}
		}
		
		#region 

		/// <summary>
		/// Generates the X op base.
		/// </summary>
		/// <returns>The x op base.</returns>
		/// <param name="eventStartTime">Event start time.</param>
		/// <param name="serverKeyList">Server key list.</param>
		/// <param name="isFirstEvent">If set to <c>true</c> is first event.</param>
		public XOperationBase GenerateXOpBase(System.DateTime eventStartTime, List<int> serverKeyList, bool isFirstEvent) {
			// for all_time
			if (generatorType == XOpGeneratorType.AllTime) {
				// AllTime operations reuse the generator's own working judger unchanged and get no
				// display judger.
				XOperationBase operationData = new XOperationBase(key, serverKeyList, workingTimeJudger, null);
				operationData.xOperationGenerator = this;
				return operationData;
			}
			DateTimeJudger newWorkingTimeJudger = new DateTimeJudger();
			DateTimeEventList eventList = new DateTimeEventList();
			eventList.eventList = new List<DateTimeEvent>();
			
			// get start time
			System.DateTime startTime = new DateTime();
			// Only the first event is delayed by initialRestDays; later cycles start at the given
			// time.
			if (isFirstEvent) {
				startTime = eventStartTime.AddDays(initialRestDays);
			} else {
				startTime = eventStartTime;
			}
			
			// add start event
			DateTimeEvent startEvent = new DateTimeEvent() {
				dataString = "Open",
				eventType = DateTimeEventType.OneTime,
				startTime = startTime,
				timeInterval = new System.TimeSpan()
			};
			
			// get end time
			System.DateTime endTime = startTime.AddDays(cycleDays - restDays);
			// The close time is cut to midnight. Example: a first event at day D 10:00, with
			// initialRestDays 2, cycleDays 7 and restDays 2, opens at D+2 10:00. Adding 5 days
			// gives D+7 10:00, so it closes at D+7 00:00.
			endTime = new DateTime(endTime.Year, endTime.Month, endTime.Day, 0, 0, 0);
			// add end event
			DateTimeEvent endEvent = new DateTimeEvent() {
				dataString = "Close",
				eventType = DateTimeEventType.OneTime,
				startTime = endTime,
				timeInterval = new System.TimeSpan()
			};
			
			eventList.eventList.Add(startEvent);
			eventList.eventList.Add(endEvent);

			
			newWorkingTimeJudger.list = new List<DateTimeEventList>();
			// Copies the references to the stored judger's event lists into a new list, so the
			// cached workingTimeJudger does not gain the window added next.
			newWorkingTimeJudger.list.AddRange(workingTimeJudger.list);
			newWorkingTimeJudger.list.Add(eventList);
			
			// The display judger holds only the open/close window, and it shares the same
			// eventList object with the working judger.
			DateTimeJudger newDisplayTimeJudger = new DateTimeJudger() { list = new List<DateTimeEventList>() { eventList }} ;
			
			XOperationBase operationData2 = new XOperationBase(key, serverKeyList, newWorkingTimeJudger, newDisplayTimeJudger);
			operationData2.xOperationGenerator = this;
			return operationData2;
		}
		#endregion
  	}
}
