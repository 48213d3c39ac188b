/*
 * Schedules local reminders through the JPush plugin while the app is out of focus, and removes
 * them when focus returns. Losing focus walks every NotificationType; HandlePushNotificationByType
 * builds reminders from player data and passes each to AddNotification, which records its id in
 * scheduledNotificationIds. Gaining focus removes those ids and the enum-valued ids, then empties
 * the list. Energy reminders fire when energy will be full. The MealMission case adds timed meal
 * reminders and guardian chest charge reminders, all gated by the player's cached toggles.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Utilities;
using Dorvimex.Game;
using Dorvimex.Game.Entity;
using Dorvimex.SevenSouls.Utilities.Localization;
using JPush;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NotificationManager : MonoBehaviour
{
	public enum NotificationType
	{
		EnergyRestore = 1,
		MealMission
	}

	private void Start() {
		JPushBinding.setDebug(true);
		// The plugin is given this GameObject's name and the name of the method below to report
		// back to, so both must keep matching for callbacks to arrive.
		JPushBinding.initJPush(this.gameObject.name,"JPushCallback");
	}

	public void JPushCallback(string str) {
		Debug.LogError("[JPushCallback] " + str);
	}

	void OnApplicationFocus(bool focusStatus)
    {
		if (focusStatus) {
			// Removes reminders by the enum values and by every id scheduled since focus was
			// last lost.
			foreach (NotificationType notifyType in Enum.GetValues(typeof(NotificationType))) {
				JPushBinding.removeLocalNotification((int)notifyType);
			}
			foreach (int scheduledId in scheduledNotificationIds) {
				JPushBinding.removeLocalNotification(scheduledId);
			}
			// Emptying the list restarts AddNotification numbering at 1 for the next scheduling
			// pass.
			scheduledNotificationIds.Clear();
			JPushBinding.clearAllNotifications();
		}
        else {	//set local notification
			// Nothing is scheduled until Localizer reports it is initialized.
			if (Localizer.IsInitialized) {
				foreach (NotificationType notifyType in Enum.GetValues (typeof(NotificationType))) {
					HandlePushNotificationByType (notifyType);
				}
			}
        }
    }

	/// <summary>
	/// Ids handed to the plugin since the last focus gain; AddNotification numbers by list length,
	/// so three reminders get ids 1, 2 and 3.
	/// </summary>
	private List<int> scheduledNotificationIds = new List<int>();

	/// <summary>
	/// time is a delay in whole seconds, as every caller computes it, and title and content are
	/// passed straight through.
	/// </summary>
	private void AddNotification(NotificationType type, int time, string title, string content) {
		// Each reminder gets its own id, so later reminders do not replace earlier ones.
		int notificationId = scheduledNotificationIds.Count + 1;
		scheduledNotificationIds.Add(notificationId);
		JPushBinding.addLocalNotification(1, content, title, notificationId, time, null);
	}

	private void HandlePushNotificationByType(NotificationType type) {
		switch (type) {
		case NotificationType.EnergyRestore:
			// Requires DataManager, player data and the energy toggle in clientCacheData; if any
			// is missing or off, no reminder is added.
			if(DataManager.Instance!=null && DataManager.Instance.GetPlayerData!=null && DataManager.Instance.clientCacheData.isEnergyNotifyOn) {
				TimeSpan timeToRestoreFullEnergyTimeSpan = DataManager.Instance.GetPlayerData.GetTimeToRestoreFullEnergy();
				// A zero or negative span leaves nothing to wait for, so no reminder is added.
				if (timeToRestoreFullEnergyTimeSpan.TotalSeconds > 0) {
					var title = PanelContentExcelManager.GetContentText("EnergyPushNotificationTitle");
					var content = PanelContentExcelManager.GetContentText("EnergyPushNotificationContent");
					// Truncated to whole seconds, so a span of 90.7 seconds fires after 90.
					var timeToTrigger = (int)DataManager.Instance.GetPlayerData.GetTimeToRestoreFullEnergy().TotalSeconds;
					AddNotification(type, timeToTrigger, title, content);
				}
			}
			break;
		case NotificationType.MealMission:
			// Meal and guardian chest reminders both depend on the meal toggle and both use the
			// MealMission type.
			if(DataManager.Instance!=null && DataManager.Instance.GetPlayerData!=null && DataManager.Instance.clientCacheData.isMealNotifyOn) {
				//package next fixed time notification
				List<DorvimexTuple<PushNotificationExcelEntity, int>> list = PushNotificationExcelManager.Instance.GetNextNotificationList(System.DateTime.Now);
				// Each pair carries a configured reminder entity and, in item2, the delay in
				// seconds; GetRandomNotification supplies the title in item1 and the body in
				// item2.
				foreach(var pair in list) {
					DorvimexTuple<string, string> notification = pair.item1.GetRandomNotification();
					AddNotification(NotificationType.MealMission, pair.item2, notification.item1, notification.item2);
				}

				//guardian chest notification
				int guardianChestGroupID = 1;
				GuardianChestGroupExcelEntity excelEntity = DataWithIDManager<GuardianChestGroupExcelEntity, int>.Instance.GetDataByID(guardianChestGroupID);
				// Needs the config row, the player's chest table and an entry for group 1;
				// otherwise no chest reminders are scheduled.
				if(excelEntity!=null && DataManager.Instance.GetPlayerData.guardianChestTable!=null && DataManager.Instance.GetPlayerData.guardianChestTable.ContainsKey(guardianChestGroupID)) {
					int currentCount = DataManager.Instance.GetPlayerData.guardianChestTable[guardianChestGroupID].currentCount;
					DateTime previousChargeTime = DataManager.Instance.GetPlayerData.guardianChestTable[guardianChestGroupID].previousChargeTime;
					int maxCount = DataManager.Instance.GetPlayerData.playerDBEntity.VIPLevelData.vipExcelData.guardianChestMaxCount;
					TimeSpan increaseCountTimeSpan = excelEntity.getTimeSpanAffectByVIP(DataManager.Instance.GetPlayerData);
					List<int> timesToLaunch = new List<int>();
					// One reminder per charge still missing; if currentCount already reaches
					// maxCount the loop does not run.
					for(int i = 0; i < maxCount-currentCount; i++) {
						// Charge i+1 lands i+1 intervals after the last charge. With maxCount 5,
						// currentCount 3, a two-hour interval and the last charge one hour ago,
						// launches fall one and three hours from now, giving 3600 and 10800
						// seconds.
						DateTime timeToLaunch = previousChargeTime + TimeSpan.FromTicks(increaseCountTimeSpan.Ticks * (i+1));
						int launchSeconds = (int)(timeToLaunch - DataManager.Instance.GetPlayerData.synchronizedNowTime).TotalSeconds;
						// Charges at or before the synchronized now time are dropped.
						if(launchSeconds>0) {
							timesToLaunch.Add(launchSeconds);
						}
					}

					foreach(var launchSeconds in timesToLaunch) {
						var title = PanelContentExcelManager.GetContentText("GuardianChestPushNotificationTitle");
						var content = PanelContentExcelManager.GetContentText("GuardianChestPushNotificationContent");
						AddNotification(NotificationType.MealMission, launchSeconds, title, content);
					}
				}
			}
			break;
		}
	}
}
