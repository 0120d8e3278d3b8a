/*
 * Stand-in for the Android Flurry analytics plug-in (FlurryAndroid). Nothing is sent anywhere: each
 * call writes its event to the log.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Each call builds one Debug.Log line; timed events are only marked "(timed)", and no duration is
/// measured.
/// </summary>
public class FlurryAndroid
{
    public static void onStartSession(string apiKey, bool initializeInAppPurchaseReporting, bool enableTestAds)
    {
        Debug.Log("Flurry: session started (" + apiKey + ")");
    }

    public static void setAge(int age)
    {
        Debug.Log("Flurry: age " + age);
    }

    public static void logEvent(string eventName, bool isTimed)
    {
        Debug.Log("Flurry: event " + eventName + (isTimed ? " (timed)" : ""));
    }

    public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
    {
        string text = string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
        Debug.Log("Flurry: event " + eventName + " {" + text + "}" + (isTimed ? " (timed)" : ""));
    }

    public static void endTimedEvent(string eventName)
    {
        Debug.Log("Flurry: end of timed event " + eventName);
    }
}
