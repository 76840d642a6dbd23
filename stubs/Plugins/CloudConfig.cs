// Stand-in for the cloud-config service: key=value lines of the file named by CLOUD_CONFIG.
using System;
using System.IO;

namespace CloudConfig
{
    public static class RemoteConfig
    {
        public static string GetString(string key, string defaultValue)
        {
            string path = Environment.GetEnvironmentVariable("CLOUD_CONFIG");
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return defaultValue;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (eq > 0 && line.Substring(0, eq).Trim() == key)
                {
                    return line.Substring(eq + 1).Trim();
                }
            }
            return defaultValue;
        }

        public static bool GetBool(string key, bool defaultValue)
        {
            string value = GetString(key, null);
            bool result;
            if (value == "1" || value == "0")
            {
                return value == "1";
            }
            return bool.TryParse(value, out result) ? result : defaultValue;
        }

        public static int GetInt(string key, int defaultValue)
        {
            int result;
            return int.TryParse(GetString(key, null), out result) ? result : defaultValue;
        }
    }
}
