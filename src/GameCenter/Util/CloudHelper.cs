/*
 * Thin wrappers that forward each lookup and its default to RemoteConfig; only GetInt makes the
 * caller supply a default.
 */
using CloudConfig;

namespace GameCenter.Util
{
    public static class CloudHelper
    {
        public static string GetString(string key, string defaultValue = "")
        {
            return RemoteConfig.GetString(key, defaultValue);
        }

        public static bool GetBool(string key, bool defaultValue = false)
        {
            return RemoteConfig.GetBool(key, defaultValue);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return RemoteConfig.GetInt(key, defaultValue);
        }
    }
}
