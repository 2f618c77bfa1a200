// Stand-in for the AppsFlyer SDK: sends nothing; records its setup and each tracked event, in
// order, and writes each call to Debug.Log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>The AppsFlyer tracker; records instead of sending.</summary>
public static class AppsFlyer
{
    /// <summary>Every event tracked so far, in order: its name and a copy of its values.</summary>
    public static readonly List<KeyValuePair<string, Dictionary<string, string>>> TrackedEvents = new List<KeyValuePair<string, Dictionary<string, string>>>();

    /// <summary>The key last given to setAppsFlyerKey.</summary>
    public static string DevKey { get; private set; }

    /// <summary>The id last given to setAppID.</summary>
    public static string AppId { get; private set; }

    /// <summary>How many times init has run.</summary>
    public static int InitCount { get; private set; }

    public static void setAppsFlyerKey(string key)
    {
        DevKey = key;
        Debug.Log("AppsFlyer: setAppsFlyerKey " + key);
    }

    public static void setAppID(string appId)
    {
        AppId = appId;
        Debug.Log("AppsFlyer: setAppID " + appId);
    }

    public static void init(string devKey, string callbackObjectName)
    {
        InitCount++;
        Debug.Log("AppsFlyer: init " + devKey + " (callbacks " + callbackObjectName + ")");
    }

    /// <summary>Records an event with its values.</summary>
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Dictionary<string, string> copy = eventValues == null ? new Dictionary<string, string>() : new Dictionary<string, string>(eventValues);
        TrackedEvents.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, copy));
        Debug.Log("AppsFlyer: " + eventName + " {" + string.Join(", ", copy.Select(p => p.Key + "=" + p.Value)) + "}");
    }
}
