// Stand-in for the lygame ad and analytics SDK: there is no ad network or analytics service here.
using UnityEngine;

namespace lygame
{
    public delegate void OpenAdResultCallback(bool isSuccess);

    public static class LyAds
    {
        public static void openAd(string placement, OpenAdResultCallback callback)
        {
            Debug.Log("LyAds: no ad network, " + placement + " not opened");
            callback(false);
        }
    }

    public static class LyAnalytics
    {
        public static void eventNum(string eventName)
        {
            Debug.Log("LyAnalytics: " + eventName);
        }
    }
}
