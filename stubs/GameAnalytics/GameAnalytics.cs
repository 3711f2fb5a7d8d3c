// Stand-in for the GameAnalytics Unity SDK (GameAnalyticsSDK.GameAnalytics): logs and records each call in Recorded, sends nothing.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    /// <summary>
    /// Each call is logged and kept in Recorded as "Name(arg, ...)".
    /// </summary>
    public static class GameAnalytics
    {
        public static readonly List<string> Recorded = new List<string>();

        public static void Initialize(string gameKey, string secretKey)
        {
            Record("Initialize(" + gameKey + ", " + secretKey + ")");
        }

        public static void SetCustomDimension01(string customDimension)
        {
            Record("SetCustomDimension01(" + customDimension + ")");
        }

        public static void NewDesignEvent(string eventName)
        {
            Record("NewDesignEvent(" + eventName + ")");
        }

        private static void Record(string call)
        {
            Debug.Log("GameAnalytics." + call);
            Recorded.Add(call);
        }
    }
}
