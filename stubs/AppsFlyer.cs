// Stand-in for the AppsFlyer analytics SDK: each call logs what it got.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key) => Debug.Log("AppsFlyer setAppsFlyerKey " + key);

    public static void setAppID(string appId) => Debug.Log("AppsFlyer setAppID " + appId);

    public static void init(string devKey, string callbackObject) => Debug.Log("AppsFlyer init " + devKey + " " + callbackObject);

    /// <summary>
    /// Logged only; the real SDK sends the event to AppsFlyer.
    /// </summary>
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues) =>
        Debug.Log("AppsFlyer trackRichEvent " + eventName + " " + string.Join(" ", eventValues.Select(p => p.Key + "=" + p.Value)));
}
