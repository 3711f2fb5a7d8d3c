// Stand-in for the Umeng analytics SDK (Umeng.Analytics, Umeng.GA): logs and records each call in Recorded, sends nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Umeng
{
    /// <summary>
    /// Each call is logged and kept in Recorded as "Name(arg, ...)".
    /// </summary>
    public static class Analytics
    {
        public static readonly List<string> Recorded = new List<string>();

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Record("StartWithAppKeyAndChannelId(" + appKey + ", " + channelId + ")");
        }

        public static void SetLogEnabled(bool value)
        {
            Record("SetLogEnabled(" + value + ")");
        }

        public static void onPause()
        {
            Record("onPause()");
        }

        public static void onResume()
        {
            Record("onResume()");
        }

        public static void onKillProcess()
        {
            Record("onKillProcess()");
        }

        internal static void Record(string call)
        {
            Debug.Log("Umeng." + call);
            Recorded.Add(call);
        }
    }

    /// <summary>
    /// Level events, recorded in Analytics.Recorded.
    /// </summary>
    public static class GA
    {
        public static void StartLevel(string level)
        {
            Analytics.Record("StartLevel(" + level + ")");
        }

        public static void FinishLevel(string level)
        {
            Analytics.Record("FinishLevel(" + level + ")");
        }
    }
}
