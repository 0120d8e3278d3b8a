/*
 * Stand-in for the Android Chartboost ads plug-in (ChartboostAndroid). There is no ad network:
 * caching never gets an ad, so no interstitial is ever cached or shown. Each call is logged.
 */
using UnityEngine;

public class ChartboostAndroid
{
    public static void init(string appId, string appSignature, bool shouldRequestInterstitialsInFirstSession)
    {
        Debug.Log("Chartboost: init " + appId);
    }

    public static void cacheInterstitial(string location)
    {
        Debug.Log("Chartboost: no interstitial to cache for " + (location ?? "default"));
    }

    public static bool hasCachedInterstitial(string location)
    {
        return false;
    }

    public static void showInterstitial(string location)
    {
        Debug.Log("Chartboost: no interstitial cached for " + (location ?? "default"));
    }
}
