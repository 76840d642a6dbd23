/*
 * Puts the simulated game back into a known state and launches it. Reset clears the launch
 * environment variables, the per-process data folder, the Host, and the recorded state of the
 * IronSource, Mintegral, store, Facebook, Adjust and vibration hooks. Start adds Launch, which
 * loads scene 0 and runs the Host for a given number of seconds. Tests run one at a time because
 * they share static singletons, environment variables and this data folder.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    /// <summary>
    /// A temp folder per process id keeps separate test processes from sharing saved data.
    /// </summary>
    public static readonly string DataPath = Path.Combine(Path.GetTempPath(), "stick-tests-" + Environment.ProcessId);

    public static void Reset()
    {
        foreach (string name in new[] { "UNITY_WEB_MAP", "MINTEGRAL_CAMPAIGNS", "CLOUD_CONFIG", "UNITY_DEVICE_PACKAGES", "UNITY_FIRST_INSTALL", "UNITY_LANGUAGE" })
        {
            Environment.SetEnvironmentVariable(name, null);
        }
        // The game reads its saved data from DataPath, and deleting the folder next leaves it
        // empty for the launch.
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", DataPath);
        Host.Reset();
        if (Directory.Exists(DataPath))
        {
            Directory.Delete(DataPath, true);
        }
        Host.Reset();
        IronSource.Reset();
        MintegralManager.Reset();
        AppStore.Store.Paid = false;
        AppStore.Store.Owned.Clear();
        Facebook.Unity.FB.Sent.Clear();
        com.adjust.sdk.Adjust.Sent.Clear();
        ObdetecSDK.Sent.Clear();
        Handheld.VibrateCount = 0;
        // A stored consent answer keeps the consent box from opening; Job02 deletes it to see the
        // box.
        PlayerPrefs.SetInt("GDPR_SET", 1);
        foreach (string field in new[] { "_splashImageIsDownloading", "_hasShowed", "_packageName" })
        {
            Type type = field == "_hasShowed" ? typeof(SplashCanvasController) : typeof(GameCenter.Splash.SplashHelper);
            // Static splash fields are reset by reflection, _packageName to null and the other two
            // to false, so one test's splash state does not carry into the next.
            type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, field == "_packageName" ? null : (object)false);
        }
    }

    public static void Start(float seconds = 1)
    {
        Reset();
        Launch(seconds);
    }

    public static void Launch(float seconds = 1)
    {
        Program.RegisterScenes();
        SceneManager.LoadScene(0);
        Host.Run(seconds);
    }

    public static T Widget<T>() where T : IUIWidget
    {
        // Returns the open widget of that class from the UISystem; the tests treat null as not
        // open.
        return UISystem.GetSingleton().getWidgetByClass<T>();
    }
}
