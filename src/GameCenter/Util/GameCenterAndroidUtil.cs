/*
 * Android package queries through the Java bridge: each query asks the current activity's
 * PackageManager for a package's info.
 */
using System;
using UnityEngine;

namespace GameCenter.Util
{
    public static class GameCenterAndroidUtil
    {
        private static AndroidJavaObject GetPackageInfo(string packageName)
        {
            AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            return activity.Call<AndroidJavaObject>("getPackageManager").Call<AndroidJavaObject>("getPackageInfo", packageName, 0);
        }

        public static bool IsInstalled(string packageName)
        {
            try
            {
                // For a missing package getPackageInfo throws on the Java side; that arrives here
                // as AndroidJavaException and maps to false.
                return GetPackageInfo(packageName) != null;
            }
            catch (AndroidJavaException)
            {
                return false;
            }
        }

        public static DateTime GetFirstInstallTime()
        {
            // firstInstallTime is in milliseconds since the Unix epoch, so 86400000 is one day
            // after it; the result is converted to local time.
            long milliseconds = GetPackageInfo(Application.identifier).Get<long>("firstInstallTime");
            return DateTimeOffset.FromUnixTimeMilliseconds(milliseconds).LocalDateTime;
        }

        public static bool OpenUrl(string url)
        {
            // The result is true whether or not anything handled the URL.
            Application.OpenURL(url);
            return true;
        }
    }
}
