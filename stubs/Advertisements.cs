// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network here. Each call is logged;
// ads are ready once initialized, and a shown ad finishes at once.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        internal static bool initialized;

        public static void Initialize(string appId, bool testMode)
        {
            Debug.Log("UnityAds Initialize " + appId);
            initialized = true;
        }

        public static bool isReady()
        {
            Debug.Log("UnityAds isReady " + initialized);
            return initialized;
        }

        public static void Show(string zoneId, ShowOptions options)
        {
            Debug.Log("UnityAds Show " + zoneId);
            options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
