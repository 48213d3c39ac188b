/*
 * Serializable pairing of a reminder object and an event; UI_GeneralLevelButton shows the reminder
 * and invokes the event when its sub-system is available.
 */
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class ReminderEvent
{
    public GameObject reminder;
    public UnityEvent settingReminderEvent;

    public ReminderEvent()
    {
    }

    public ReminderEvent(GameObject reminder, UnityEvent settingReminderEvent)
    {
        this.reminder = reminder;
        this.settingReminderEvent = settingReminderEvent;
    }
}
