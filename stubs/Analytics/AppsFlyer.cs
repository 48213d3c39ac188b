// Stand-in for the AppsFlyer attribution plugin: keeps the key and app id it is given and prints
// the start; nothing is reported anywhere.
using System;

public static class AppsFlyer
{
    public static string devKey;

    public static string appId;

    public static bool started;

    public static void setAppsFlyerKey(string key)
    {
        devKey = key;
    }

    public static void setAppID(string id)
    {
        appId = id;
    }

    public static void init(string key)
    {
        devKey = key;
        started = true;
        Console.WriteLine("[AppsFlyer] started for " + appId);
    }
}
