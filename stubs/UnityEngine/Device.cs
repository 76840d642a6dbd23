// Stand-in for the Unity engine: device services (Social leaderboard, Handheld vibration, Android Java bridge answering from settings).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine.SocialPlatforms;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }

    internal sealed class LocalSocialPlatform : ISocialPlatform, ILocalUser
    {
        internal readonly SortedDictionary<string, long> Scores = new SortedDictionary<string, long>(StringComparer.Ordinal);

        public bool authenticated { get; private set; }

        public ILocalUser localUser
        {
            get { return this; }
        }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback?.Invoke(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (!Scores.TryGetValue(board, out best) || score > best)
            {
                Scores[board] = score;
            }
            callback?.Invoke(true);
        }

        public void ShowLeaderboardUI()
        {
            if (Scores.Count == 0)
            {
                Debug.Log("Leaderboard: no scores");
            }
            foreach (var entry in Scores)
            {
                Debug.Log("Leaderboard " + entry.Key + ": " + entry.Value);
            }
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        internal static readonly LocalSocialPlatform Platform = new LocalSocialPlatform();

        public static ISocialPlatform Active
        {
            get { return Platform; }
        }

        public static ILocalUser localUser
        {
            get { return Platform.localUser; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Platform.ReportScore(score, board, callback);
        }
    }

    public static class Handheld
    {
        internal static int VibrateCount;

        /// <summary>
        /// Counts the call in VibrateCount and logs a line, instead of vibrating the device as
        /// Unity's Handheld.Vibrate does.
        /// </summary>
        public static void Vibrate()
        {
            VibrateCount++;
            Debug.Log("[Handheld] vibrate");
        }
    }

    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }
    }

    public class AndroidJavaObject
    {
        private readonly string kind;

        /// <summary>
        /// In Unity, AndroidJavaObject and AndroidJavaClass reach Java through JNI. This stub knows
        /// only the UnityPlayer.currentActivity, getPackageManager, getPackageInfo and
        /// firstInstallTime chain, and throws AndroidJavaException for any other member.
        /// </summary>
        internal AndroidJavaObject(string kind)
        {
            this.kind = kind;
        }

        public T GetStatic<T>(string fieldName)
        {
            if (kind == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
            {
                return Answer<T>(new AndroidJavaObject("activity"));
            }
            throw Missing(fieldName);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            if (kind == "activity" && methodName == "getPackageManager")
            {
                return Answer<T>(new AndroidJavaObject("packageManager"));
            }
            if (kind == "packageManager" && methodName == "getPackageInfo" && args.Length > 0)
            {
                var pkg = args[0] as string;
                if (!IsInstalled(pkg))
                {
                    throw new AndroidJavaException("android.content.pm.PackageManager$NameNotFoundException: " + pkg);
                }
                return Answer<T>(new AndroidJavaObject("packageInfo"));
            }
            throw Missing(methodName);
        }

        public T Get<T>(string fieldName)
        {
            if (kind == "packageInfo" && fieldName == "firstInstallTime")
            {
                return Answer<T>(FirstInstallTime());
            }
            throw Missing(fieldName);
        }

        private static T Answer<T>(object value)
        {
            return (T)value;
        }

        private Exception Missing(string member)
        {
            return new AndroidJavaException("java.lang.NoSuchFieldError: " + kind + "." + member);
        }

        /// <summary>
        /// A package counts as installed when it equals Application.identifier or is listed in the
        /// comma-separated UNITY_DEVICE_PACKAGES environment variable; the Android package manager
        /// is never asked.
        /// </summary>
        private static bool IsInstalled(string pkg)
        {
            if (string.IsNullOrEmpty(pkg))
            {
                return false;
            }
            if (pkg == Application.identifier)
            {
                return true;
            }
            var list = Environment.GetEnvironmentVariable("UNITY_DEVICE_PACKAGES") ?? "";
            return Array.Exists(list.Split(','), p => p.Trim() == pkg);
        }

        /// <summary>
        /// The time does not come from the device. It is taken from UNITY_FIRST_INSTALL, else from
        /// first_install.txt, else from the current UTC milliseconds, which are then written to
        /// that file.
        /// </summary>
        private static long FirstInstallTime()
        {
            var setting = Environment.GetEnvironmentVariable("UNITY_FIRST_INSTALL");
            if (!string.IsNullOrEmpty(setting))
            {
                return DateTimeOffset.Parse(setting, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal).ToUnixTimeMilliseconds();
            }
            var file = Path.Combine(Application.persistentDataPath, "first_install.txt");
            long ms;
            if (File.Exists(file) && long.TryParse(File.ReadAllText(file).Trim(), out ms))
            {
                return ms;
            }
            ms = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(file, ms.ToString(CultureInfo.InvariantCulture));
            return ms;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
