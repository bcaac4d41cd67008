// Stands in for the game's Java helper com.solrezo.install.Tool (device id, channel, app count, permissions, settings page, APK install).
using UnityEngine;

namespace Android
{
    [Java("com.solrezo.install.Tool")]
    public static class InstallTool
    {
        public static string getDeviceId(Activity activity) { return Device.DeviceId; }

        public static string getChannelName(Activity activity) { return Device.Channel; }

        public static int getAppSumNum(Activity activity) { return Device.InstalledPackages; }

        public static bool lacksPermission(Activity activity) { return !Device.PermissionsGranted; }

        /// <summary>The app's settings page: the player switches the app's permission there.</summary>
        public static void goAppDetailSettingIntent(Activity activity)
        {
            Device.PermissionsGranted = !Device.PermissionsGranted;
            Debug.Log("Android: app settings page, permission " + (Device.PermissionsGranted ? "granted" : "withdrawn"));
        }

        public static void InstallAPK(Activity activity, string path) { Debug.Log("Android: install APK " + path); }
    }
}
