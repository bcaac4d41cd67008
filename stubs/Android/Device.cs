// Stands in for the phone: installed apps, the install channel, the device id and the app's permissions (tests may change them).
using System;

namespace Android
{
    public static class Device
    {
        public static int InstalledPackages = 60;
        public static string Channel = "official";
        public static string DeviceId = Guid.NewGuid().ToString("N").Substring(0, 16);
        public static bool PermissionsGranted = false;
    }
}
