// Stands in for the Umeng analytics SDK (Umeng.Analytics): logs every call as "Umeng method arg1 arg2 ...".
namespace Umeng
{
    public static class Analytics
    {
        /// <summary>
        /// Calls are only logged here; the SDK itself sends them to its analytics service.
        /// </summary>
        static void Log(string call) { UnityEngine.Debug.Log("Umeng " + call); }

        public static void Start(string channelId) { Log("Start " + channelId); }
        public static void SetContinueSessionMillis(long millis) { Log("SetContinueSessionMillis " + millis); }
        public static void onPause() { Log("onPause"); }
        public static void onResume() { Log("onResume"); }
        public static void onKillProcess() { Log("onKillProcess"); }
        public static void Event(string eventId) { Log("Event " + eventId); }
        public static void Event(string eventId, string label) { Log("Event " + eventId + " " + label); }
        public static void StartLevel(string level) { Log("StartLevel " + level); }
        public static void FinishLevel(string level) { Log("FinishLevel " + level); }
        public static void FailLevel(string level) { Log("FailLevel " + level); }
    }
}
