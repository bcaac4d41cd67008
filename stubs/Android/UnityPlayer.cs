// Stands in for the Android Unity player (com.unity3d.player.UnityPlayer): the current activity and UnitySendMessage.
using UnityEngine;

namespace Android
{
    [Java("com.unity3d.player.UnityPlayerActivity")]
    public class Activity
    {
    }

    [Java("com.unity3d.player.UnityPlayer")]
    public static class UnityPlayer
    {
        /// <summary>
        /// A fixed empty object; the real currentActivity is the running Android activity.
        /// </summary>
        public static Activity currentActivity = new Activity();

        public static void UnitySendMessage(string obj, string method, string arg)
        {
            GameObject go = GameObject.Find(obj);
            if (go == null)
            {
                Debug.Log("UnitySendMessage: no GameObject " + obj);
                return;
            }
            go.SendMessage(method, arg);
        }
    }
}
