// Stand-in for the Google Analytics v4 plugin (GoogleAnalyticsV4, EventHitBuilder): keeps each
// screen and event hit it is given and prints it; nothing is sent anywhere.
using System;
using System.Collections;
using System.Collections.Generic;

public class GoogleAnalyticsV4
{
    // The plugin's one tracker; the game logs through it without creating it.
    public static GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();

    public readonly List<string> screens = new List<string>();

    public readonly List<EventHitBuilder> events = new List<EventHitBuilder>();

    public void LogScreen(string title, IDictionary dimensions = null, IDictionary metrics = null)
    {
        screens.Add(title);
        Console.WriteLine("[GA] screen " + title + Describe(dimensions) + Describe(metrics));
    }

    public void LogEvent(string category, string action, string label, long value, IDictionary dimensions = null, IDictionary metrics = null)
    {
        events.Add(new EventHitBuilder { category = category, action = action, label = label, value = value, dimensions = dimensions, metrics = metrics });
        Console.WriteLine("[GA] event " + category + "/" + action + "/" + label + "=" + value + Describe(dimensions) + Describe(metrics));
    }

    private static string Describe(IDictionary values)
    {
        if (values == null) return string.Empty;
        List<string> parts = new List<string>();
        foreach (DictionaryEntry entry in values) parts.Add(entry.Key + "=" + entry.Value);
        return " {" + string.Join(", ", parts.ToArray()) + "}";
    }
}

// One event hit as the tracker keeps it.
public class EventHitBuilder
{
    public string category;
    public string action;
    public string label;
    public long value;
    public IDictionary dimensions;
    public IDictionary metrics;
}
