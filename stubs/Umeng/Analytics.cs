// Stand-in for the Umeng analytics SDK (Umeng.Analytics): records every call in Calls and logs it.
using System.Collections.Generic;

namespace Umeng
{
    public static class Analytics
    {
        /// <summary>Each call as "method arg1 arg2 ...", in order.</summary>
        public static readonly List<string> Calls = new List<string>();

        static void Record(string call)
        {
            Calls.Add(call);
            UnityEngine.Debug.Log("Umeng " + call);
        }

        public static void Start(string channelId) { Record("Start " + channelId); }
        public static void SetContinueSessionMillis(long millis) { Record("SetContinueSessionMillis " + millis); }
        public static void onPause() { Record("onPause"); }
        public static void onResume() { Record("onResume"); }
        public static void onKillProcess() { Record("onKillProcess"); }
        public static void Event(string eventId) { Record("Event " + eventId); }
        public static void Event(string eventId, string label) { Record("Event " + eventId + " " + label); }
        public static void StartLevel(string level) { Record("StartLevel " + level); }
        public static void FinishLevel(string level) { Record("FinishLevel " + level); }
        public static void FailLevel(string level) { Record("FailLevel " + level); }
    }
}
